/*
 * Declares the purchase-order contract: loading orders and their items by
 * PurchaseOrderReceiveType, saving and copying, names and unique ids, linking to orders,
 * wholesaler projects, list items, deletion, received flags, store movements and orders for store
 * analysis.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IPurchaseOrderManager
    {
        PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId);

        /// <summary>
        /// This overload adds a PurchaseOrderReceiveType, which also selects the items read and
        /// updated by the two members below.
        /// </summary>
        PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        List<PurchaseOrderConfirmItemModel> GetPurchaseOrderItems(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        void UpdatePurchaseOrderItems(List<PurchaseOrderConfirmItemModel> items, PurchaseOrderReceiveType receiveType);
        bool IsPartialReceiption(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        string CreateNewPurchaseOrderName();
        int GetNewPurchaseOrderId();
        /// <summary>
        /// purchaseOrderIdForCopy defaults to 0 when the caller does not pass it.
        /// </summary>
        void SavePurchaseOrder(PurchaseOrderModel model, int purchaseOrderIdForCopy = 0);
        int AddPurchaseOrderToOrder(int orderId, int employeeId);
        PurchaseOrderShoppingCart GetPurchaseOrderShoppingCart(int purchaseOrderId);
        /// <summary>
        /// The wholesaler project is looked up by two strings: the project id and a connection info
        /// name.
        /// </summary>
        WholesalerProjectModel GetWholesalerProject(string wholesalerProjectId, string connectionInfoName);
        void CreatePurchaseOrderItem(PurchaseOrderItemModel purchaseOrderItem);
        List<PurchaseOrderItemsListItemModel> GetPurchaseOrderItemsListItems(int purchaseOrderId, bool userHasStore);
        void UpdatePurchaseOrderItemListItemValue(int id, double value);
        void CopyPurchaseOrderListItem(int id);
        void DeletePurchaseOrderListItem(int id);
        /// <summary>
        /// Returns an int rather than a bool.
        /// </summary>
        int IsPurchaseOrderValidForSend(int purchaseOrderId);
        /// <summary>
        /// DeletePurchaseOrder has two overloads, the second adding a PurchaseOrderReceiveType.
        /// </summary>
        void DeletePurchaseOrder(int purchaseOrderId);
        void DeletePurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        string CreateUniquePurchaseId();
        bool CreatePurchaseOrderFromStore();
        void SavePurchaseOrderItems(Models.MaterialSearch.MaterialsCreationModel creationModel);
        /// <summary>
        /// The received info is passed as the Dal type MottattInfo.
        /// </summary>
        void UpdateAllReceivedFlag(int purchaseOrderId, PurchaseOrderReceiveType receiveType, MottattInfo receivedInfo);
        void UpdateSyncMottak(PurchaseOrderModel purchaseOrder, List<PurchaseOrderConfirmItemModel> purchaseOrderItems);
        /// <summary>
        /// The movement type is passed as a plain int.
        /// </summary>
        void CreateStoreMovement(PurchaseOrderConfirmItemModel item, int storeId, int type);
        int GetPurchaseOrderForStoreAnalysis();
        int CreatePurchaseOrderForStoreAnalysis();
    }
}
