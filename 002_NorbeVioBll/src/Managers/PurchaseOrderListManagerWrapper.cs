/*
 * Implements the purchase order list manager interface by passing each call and its arguments,
 * unchanged, to a manager read from the inherited _lazy field's Value. The constructor passes its
 * factory to the base wrapper.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;

namespace NorbeVio.Bll.Managers {

    public class PurchaseOrderListManagerWrapper : ContainerObjectWrapper<IPurchaseOrderListManager>, IPurchaseOrderListManager {

        public IEnumerable<PurchaseOrderListModel> GetPurchaseOrderListItems(PurchaseOrderListStatus purchaseOrderListStatus, SortingFieldId sortingFieldId, SortingOrder sortingOrder, int? orderId) {
            // A null orderId is forwarded as is, and the wrapped manager does all the filtering
            // and sorting.
            return _lazy.Value.GetPurchaseOrderListItems(purchaseOrderListStatus, sortingFieldId, sortingOrder, orderId);
        }

        public PurchaseOrderListModel GetPurchaseOrderListModel(int purchaseOrderId, PurchaseOrderListStatus purchaseOrderListStatus) {
            return _lazy.Value.GetPurchaseOrderListModel(purchaseOrderId, purchaseOrderListStatus);
        }

        public PurchaseOrderListManagerWrapper(Func<IPurchaseOrderListManager> factory)
            : base(factory) {
        }
    }
}
