/*
 * Has the same columns as VPurchaseOrderItemsList, read from PurchaseOrderItemsListStoreView.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("PurchaseOrderItemsListStoreView")]
    [DevTools.SkipInit]
    public class VPurchaseOrderItemsListStore : VPurchaseOrderItemsList
    {
    }
}
