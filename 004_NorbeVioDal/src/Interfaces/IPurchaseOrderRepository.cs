/*
 * Adds purchase order queries over Bestilling: a count, a PurchaseOrderStatus with or without an
 * order id, and an int send check.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPurchaseOrderRepository : IBaseRepository<Bestilling>
    {
        int GetPurchaseOrdersToReceive();

        PurchaseOrderStatus GetPurchaseOrderStatus();
        
        PurchaseOrderStatus GetPurchaseOrderStatus(int orderId);

        int IsPurchaseOrderValidForSend(int purchaseOrderId);
    }
}
