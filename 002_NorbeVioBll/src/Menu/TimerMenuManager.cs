/*
 * Returns the timer menu model's items unchanged and in order, without calling the base
 * GetMenuItems, so that implementation never runs for this menu.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class TimerMenuManager : AMenuManager
    {
        public TimerMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel)
        {
            return menuModel.MenuItems.ToArray();
        }
    }
}
