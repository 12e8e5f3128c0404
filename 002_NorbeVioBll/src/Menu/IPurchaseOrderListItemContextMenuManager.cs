/*
 * Returns the menu item ids to hide for a purchase order list item, given its status and id.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Menu
{
    public interface IPurchaseOrderListItemContextMenuManager
    {
        MenuItemModelId[] GetHiddenItems(PurchaseOrderListStatus status, int itemId);
    }

}
