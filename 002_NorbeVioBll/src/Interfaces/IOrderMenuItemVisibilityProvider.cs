using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    /// <summary>
    /// Decides from the order model whether a menu item is hidden.
    /// </summary>
    public interface IOrderMenuItemVisibilityProvider
    {
        /// <summary>
        /// Specifies if menu item is not visible.
        /// This can happen if some condition isn't met.
        /// </summary>
        bool IsMenuItemHidden(MenuItemModelId menuItemModelId, OrderModel orderModel);
    }
}
