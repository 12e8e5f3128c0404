/*
 * Returns the menu item ids to hide in store management for the given menu parameters.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public interface IStoreManagementMenuManager
    {
        MenuItemModelId[] GetHiddenItems(MenuParameters menuParams);
    }
}
