/*
 * Records one menu item's visibility and position; the implicit conversion lets a bare
 * MenuItemModelId stand for a visible item with the default order.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.SharedPreferences
{
    [System.Diagnostics.DebuggerDisplay("{MenuItemId} - {Visible}")]
    public class MenuItemVisibility
    {
        public MenuItemModelId MenuItemId { get; set; }

        public bool Visible { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Leaves Visible false and Order 0, unlike the other constructors.
        /// </summary>
        public MenuItemVisibility()
        {

        }

        public MenuItemVisibility(MenuItemModelId menuItemId) : this(menuItemId, true)
        {
        }

        /// <summary>
        /// Order defaults to int.MaxValue, so ascending sorts place unordered items last.
        /// </summary>
        public MenuItemVisibility(MenuItemModelId menuItemId, bool visible, int order = int.MaxValue)
        {
            MenuItemId = menuItemId;
            Visible = visible;
            Order = order;
        }

        public static implicit operator MenuItemVisibility(MenuItemModelId id) => new MenuItemVisibility(id);
    }
}
