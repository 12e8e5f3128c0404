/*
 * Implements IPurchaseOrderManager by forwarding every call, with its arguments unchanged, to the
 * instance reached through the inherited _lazy member, which the base class builds from the
 * factory handed to the constructor. The wrapper keeps no state of its own and adds no checks, so
 * results, side effects and exceptions come from that factory or the inner manager. Callers can
 * use this type anywhere an IPurchaseOrderManager is expected.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class PurchaseOrderManagerWrapper : ContainerObjectWrapper<IPurchaseOrderManager>, IPurchaseOrderManager
    {
        /// <summary>
        /// The factory goes straight to the base class; this constructor does not call it itself.
        /// </summary>
        public PurchaseOrderManagerWrapper(Func<IPurchaseOrderManager> factory) : base(factory)
        {

        }

        #region Implementation of IPurchaseOrderManager

        public PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId)
        {
            return _lazy.Value.GetPurchaseOrder(purchaseOrderId);
        }

        /// <summary>
        /// Overload resolution on the inner interface picks its two-argument GetPurchaseOrder, so
        /// the receive type reaches the inner manager unchanged.
        /// </summary>
        public PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            return _lazy.Value.GetPurchaseOrder(purchaseOrderId, receiveType);
        }

        public List<PurchaseOrderConfirmItemModel> GetPurchaseOrderItems(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            return _lazy.Value.GetPurchaseOrderItems(purchaseOrderId, receiveType);
        }

        /// <summary>
        /// The same list reference is passed on, so any change the inner manager makes to the items
        /// is visible to the caller after this returns.
        /// </summary>
        public void UpdatePurchaseOrderItems(List<PurchaseOrderConfirmItemModel> items, PurchaseOrderReceiveType receiveType)
        {
            _lazy.Value.UpdatePurchaseOrderItems(items, receiveType);
        }

        public bool IsPartialReceiption(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            return _lazy.Value.IsPartialReceiption(purchaseOrderId, receiveType);
        }

        public string CreateNewPurchaseOrderName()
        {
            return _lazy.Value.CreateNewPurchaseOrderName();
        }

        public int GetNewPurchaseOrderId()
        {
            return _lazy.Value.GetNewPurchaseOrderId();
        }

        /// <summary>
        /// Optional parameter defaults are bound from the declaration the caller compiles against,
        /// so a caller of this wrapper that omits the copy id gets 0 from here, and the inner
        /// manager always receives an explicit value rather than its own default.
        /// </summary>
        public void SavePurchaseOrder(PurchaseOrderModel model, int purchaseOrderIdForCopy = 0)
        {
            _lazy.Value.SavePurchaseOrder(model, purchaseOrderIdForCopy);
        }

        public int AddPurchaseOrderToOrder(int orderId, int employeeId)
        {
            return _lazy.Value.AddPurchaseOrderToOrder(orderId, employeeId);
        }

        public PurchaseOrderShoppingCart GetPurchaseOrderShoppingCart(int purchaseOrderId)
        {
            return _lazy.Value.GetPurchaseOrderShoppingCart(purchaseOrderId);
        }

        public WholesalerProjectModel GetWholesalerProject(string wholesalerProjectId, string connectionInfoName)
        {
            return _lazy.Value.GetWholesalerProject(wholesalerProjectId, connectionInfoName);
        }

        public void CreatePurchaseOrderItem(PurchaseOrderItemModel purchaseOrderItem)
        {
            _lazy.Value.CreatePurchaseOrderItem(purchaseOrderItem);
        }

        public List<PurchaseOrderItemsListItemModel> GetPurchaseOrderItemsListItems(int purchaseOrderId, bool userHasStore)
        {
            return _lazy.Value.GetPurchaseOrderItemsListItems(purchaseOrderId, userHasStore);
        }

        public void UpdatePurchaseOrderItemListItemValue(int id, double value)
        {
            _lazy.Value.UpdatePurchaseOrderItemListItemValue(id, value);
        }

        public void CopyPurchaseOrderListItem(int id)
        {
            _lazy.Value.CopyPurchaseOrderListItem(id);
        }

        public void DeletePurchaseOrderListItem(int id)
        {
            _lazy.Value.DeletePurchaseOrderListItem(id);
        }

        public int IsPurchaseOrderValidForSend(int purchaseOrderId)
        {
            return _lazy.Value.IsPurchaseOrderValidForSend(purchaseOrderId);
        }

        public void DeletePurchaseOrder(int purchaseOrderId)
        {
            _lazy.Value.DeletePurchaseOrder(purchaseOrderId);
        }

        /// <summary>
        /// Forwards to the inner two-argument DeletePurchaseOrder overload, not the single-argument
        /// one above.
        /// </summary>
        public void DeletePurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            _lazy.Value.DeletePurchaseOrder(purchaseOrderId, receiveType);
        }

        public string CreateUniquePurchaseId()
        {
            return _lazy.Value.CreateUniquePurchaseId();
        }

        public bool CreatePurchaseOrderFromStore()
        {
            return _lazy.Value.CreatePurchaseOrderFromStore();
        }

        public void SavePurchaseOrderItems(MaterialsCreationModel creationModel)
        {
            _lazy.Value.SavePurchaseOrderItems(creationModel);
        }

        public void UpdateAllReceivedFlag(int purchaseOrderId, PurchaseOrderReceiveType receiveType, MottattInfo receivedInfo)
        {
            _lazy.Value.UpdateAllReceivedFlag(purchaseOrderId, receiveType, receivedInfo);
        }

        public void UpdateSyncMottak(PurchaseOrderModel purchaseOrder, List<PurchaseOrderConfirmItemModel> purchaseOrderItems)
        {
            _lazy.Value.UpdateSyncMottak(purchaseOrder, purchaseOrderItems);
        }

        public void CreateStoreMovement(PurchaseOrderConfirmItemModel item, int storeId, int type)
        {
            _lazy.Value.CreateStoreMovement(item, storeId, type);
        }

        public int GetPurchaseOrderForStoreAnalysis()
        {
            return _lazy.Value.GetPurchaseOrderForStoreAnalysis();
        }

        public int CreatePurchaseOrderForStoreAnalysis()
        {
            return _lazy.Value.CreatePurchaseOrderForStoreAnalysis();
        }
        #endregion
    }
}
