/*
 * Declares purchase-order list reads filtered by PurchaseOrderListStatus, either a sorted list or
 * a single model.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IPurchaseOrderListManager
    {
        /// <summary>
        /// orderId is nullable, so the list can be requested without an order.
        /// </summary>
        IEnumerable<PurchaseOrderListModel> GetPurchaseOrderListItems(
            PurchaseOrderListStatus purchaseOrderListStatus, 
            SortingFieldId sortingFieldId, 
            SortingOrder sortingOrder, 
            int? orderId);

        PurchaseOrderListModel GetPurchaseOrderListModel(int purchaseOrderId, PurchaseOrderListStatus purchaseOrderListStatus);
    }
}
