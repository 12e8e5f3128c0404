/*
 * Declares sending purchase orders: saving the send model, finalizing with an optional delete,
 * reading items, deciding whether to update after sending, and finding a default delivery address.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IPurchaseOrderSendManager
    {
        bool SavePurchaseOrderSend(PurchaseOrderSendModel purchaseOrderSendModel);
        void FinalizeOrder(int purchaseOrderId, bool deleteOrder);
        /// <summary>
        /// Returns the Dal type BestillingVare rather than a Bll model.
        /// </summary>
        List<BestillingVare> GetPurchaseOrderItems(int purchaseOrderId);
        bool GetUpdateAfterSend(WholesalerConnectionModel wholesaler);
        PurchaseOrderModel GetUpdatedPurchaseOrder(int purchaseOrderId, PurchaseOrderSendModel purchaseOrderSendModel, bool updateAfterSend);
        /// <summary>
        /// The default address is derived from three inputs: the wholesaler store, the wholesaler
        /// project and the order.
        /// </summary>
        DeliveryAddress GetDefaultDeliveryAddress(WholesalerStoreModel wholesalerStore, WholesalerProjectModel wholesalerProject, OrderModel orderModel);

    }
}
