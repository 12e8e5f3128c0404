/*
 * Returns the menu item ids to hide in the service tasks list for the given menu parameters.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public interface IServiceTasksListMenuManager
    {
        MenuItemModelId[] GetHiddenItems(MenuParameters menuParams);
    }
}
