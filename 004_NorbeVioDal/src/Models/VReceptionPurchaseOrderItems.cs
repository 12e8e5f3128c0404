/*
 * Adds no members; it reuses BestillingVare's properties but reads them from
 * ReceptionPurchaseOrderItemsView.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReceptionPurchaseOrderItemsView")]
    public class VReceptionPurchaseOrderItems : BestillingVare
    {
    }
}
