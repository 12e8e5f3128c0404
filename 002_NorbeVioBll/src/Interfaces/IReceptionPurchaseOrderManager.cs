/*
 * Declares the contract for receiving purchase orders. It reads order items and store movements
 * for a receive type, deletes store movements, and sets the used quantity for one item or for all
 * items of an order.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Interfaces
{
    public interface IReceptionPurchaseOrderManager
    {
        IEnumerable<PurchaseOrderItemModel> GetReceptionPurchaseOrderItems(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        
        IEnumerable<PurchaseOrderItemModel> GetStoreMovements(int purchaseOrderId, PurchaseOrderReceiveType receiveType);
        
        /// <summary>
        /// Takes only a receive type, with no purchase order id.
        /// </summary>
        void DeleteStoreMovements(PurchaseOrderReceiveType receiveType);
        
        void UpdatePurchaseOrderItemAntallBruk(int purchaseOrderItemId, double value, bool isPackingList);

        void PurchaseOrderItemsAntallBrukSetFull(int purchaseOrderId, bool isPackingList);
    }
}
