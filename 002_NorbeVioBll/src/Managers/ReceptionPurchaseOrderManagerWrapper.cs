/*
 * Passes each IReceptionPurchaseOrderManager call straight to the manager read through
 * `_lazy.Value` and returns its result untouched. Exceptions from the inner manager reach the
 * caller unchanged. One example is the NotImplementedException that ReceptionPurchaseOrderManager
 * throws for an unsupported movement type.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Managers
{
    public class ReceptionPurchaseOrderManagerWrapper : ContainerObjectWrapper<IReceptionPurchaseOrderManager>,
        IReceptionPurchaseOrderManager
    {
        public ReceptionPurchaseOrderManagerWrapper(Func<IReceptionPurchaseOrderManager> factory) : base(factory) { }

        public IEnumerable<PurchaseOrderItemModel> GetReceptionPurchaseOrderItems(int purchaseOrderId,
            PurchaseOrderReceiveType receiveType)
        {
            return _lazy.Value.GetReceptionPurchaseOrderItems(purchaseOrderId, receiveType);
        }

        public IEnumerable<PurchaseOrderItemModel> GetStoreMovements(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            return _lazy.Value.GetStoreMovements(purchaseOrderId, receiveType);
        }

        public void DeleteStoreMovements(PurchaseOrderReceiveType receiveType)
        {
            _lazy.Value.DeleteStoreMovements(receiveType);
        }

        /// <summary>
        /// The value named purchaseOrderItemId here is forwarded as the inner manager's id. In
        /// ReceptionPurchaseOrderManager it names a PakkseddelVare or a BestillingVare, depending
        /// on isPackingList.
        /// </summary>
        public void UpdatePurchaseOrderItemAntallBruk(int purchaseOrderItemId, double value, bool isPackingList)
        {
            _lazy.Value.UpdatePurchaseOrderItemAntallBruk(purchaseOrderItemId, value, isPackingList);
        }

        public void PurchaseOrderItemsAntallBrukSetFull(int purchaseOrderId, bool isPackingList)
        {
            _lazy.Value.PurchaseOrderItemsAntallBrukSetFull(purchaseOrderId, isPackingList);
        }
    }
}
