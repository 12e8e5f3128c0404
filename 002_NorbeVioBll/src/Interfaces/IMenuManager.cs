using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    /// <summary>
    /// Builds menus: root order, hidden items and extra info for each item.
    /// </summary>
    public interface IMenuManager
    {
        /// <summary>
        /// Get additional information for menu item.
        /// </summary>
        /// <param name="menuParams">Additional information to retrieve such as installation categories or order task table id.</param>
        MenuItemInfo GetAdditionalInfoForItem(MenuItemModelId itemMenuId, MenuParameters menuParams);

        MenuItemModelId[] GetRootItemsOrder(MenuParameters menuParams);

        MenuItemModelId[] GetHiddenItems(MenuParameters menuParams);

        MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel);

        /// <summary>
        /// Returns void despite the Async name, so callers cannot await it.
        /// </summary>
        void InitAsync(MenuParameters menuParams);
    }
}
