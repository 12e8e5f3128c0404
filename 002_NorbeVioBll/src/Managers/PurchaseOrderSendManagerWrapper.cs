/*
 * Exposes the purchase-order send operations through a wrapper that implements the same interface
 * as the real manager. The constructor only hands a factory to the ContainerObjectWrapper base
 * class, and each method forwards its arguments unchanged to the instance held in the base class's
 * _lazy member, returning that instance's result as is.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
	public class PurchaseOrderSendManagerWrapper : ContainerObjectWrapper<IPurchaseOrderSendManager>, IPurchaseOrderSendManager
	{
		/// <summary>
		/// The factory is not called here; it is passed to the base class, which supplies the
		/// instance that every forwarding method reaches through _lazy.Value.
		/// </summary>
		public PurchaseOrderSendManagerWrapper(System.Func<IPurchaseOrderSendManager> factory)
			: base(factory)
		{
		}

		public bool SavePurchaseOrderSend(PurchaseOrderSendModel purchaseOrderSendModel)
		{
			return _lazy.Value.SavePurchaseOrderSend(purchaseOrderSendModel);
		}
		public void FinalizeOrder(int purchaseOrderId, bool deleteOrder)
		{
			_lazy.Value.FinalizeOrder(purchaseOrderId, deleteOrder);
		}
		public List<BestillingVare> GetPurchaseOrderItems(int purchaseOrderId)
		{
			return _lazy.Value.GetPurchaseOrderItems(purchaseOrderId);
		}
		public bool GetUpdateAfterSend(WholesalerConnectionModel wholesaler)
		{
			return _lazy.Value.GetUpdateAfterSend(wholesaler);
		}
		public PurchaseOrderModel GetUpdatedPurchaseOrder(int purchaseOrderId, PurchaseOrderSendModel purchaseOrderSendModel, bool updateAfterSend)
		{
			return _lazy.Value.GetUpdatedPurchaseOrder(purchaseOrderId, purchaseOrderSendModel, updateAfterSend);
		}
		public DeliveryAddress GetDefaultDeliveryAddress(WholesalerStoreModel wholesalerStore, WholesalerProjectModel wholesalerProject, OrderModel orderModel)
		{
			return _lazy.Value.GetDefaultDeliveryAddress(wholesalerStore, wholesalerProject, orderModel);
		}
	}
}
