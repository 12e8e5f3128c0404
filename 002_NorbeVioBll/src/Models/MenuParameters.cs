/*
 * Names which menu to open and whether it opens as a context menu; the one-argument constructor
 * makes it a normal menu.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class MenuParameters
    {
        public MenuId MenuId { get; }
        public bool IsContextMenu { get; set; }

        public MenuParameters(MenuId menuId) : this(menuId, false)
        { }
        public MenuParameters(MenuId menuId, bool isContextMenu)
        {
            MenuId = menuId;
            IsContextMenu = isContextMenu;
        }
    }
}
