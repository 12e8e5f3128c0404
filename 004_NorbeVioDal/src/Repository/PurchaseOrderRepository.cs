/*
 * Reads Bestilling statistics, supplies new purchase order ids and checks whether an order can be
 * sent, all through single SQL scalars or rows.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class PurchaseOrderRepository : BaseRepositoryAsync<Bestilling>, IPurchaseOrderRepository
    {
        /// <summary>
        /// Returns the Result column of get_purchase_orders_to_receive as an int.
        /// </summary>
        public int GetPurchaseOrdersToReceive()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_purchase_orders_to_receive");
        }

        /// <summary>
        /// Same as the overload with 0, which means counts over all Bestilling rows.
        /// </summary>
        public PurchaseOrderStatus GetPurchaseOrderStatus()
        {
            return GetPurchaseOrderStatus(0);
        }

        /// <summary>
        /// PurchaseOrders counts unsent rows, and ToReceive counts sent rows not yet fully
        /// received. A nonzero orderId adds a filter. TOTAL keeps the result to exactly one row,
        /// even when empty.
        /// </summary>
        public PurchaseOrderStatus GetPurchaseOrderStatus(int orderId)
        {
            string query = "SELECT Total (CASE WHEN Sendt = 0 THEN 1 ELSE 0 END) AS PurchaseOrders, Total (CASE WHEN Sendt = 1 AND AlleMottatt = 0 THEN 1 ELSE 0 END) AS ToReceive FROM Bestilling";
            query += orderId == 0 ? "" : " WHERE IdOrdre = " + orderId;

            var rows = GetRows<PurchaseOrderStatus>(query);

            return rows[0];
        }

        /// <summary>
        /// Replaces the base id generation with the NewID value from get_newPurchaseOrderId.
        /// </summary>
        public override int GetNextId()
        {
            return ExecuteScalar<int>("SELECT NewID FROM get_newPurchaseOrderId");
        }

        /// <summary>
        /// Returns 1 only when the order has at least one line and every line has Antall &gt; 0.
        /// For example, three lines with one Antall of 0 compares 3 = 2 and returns 0.
        /// </summary>
        public int IsPurchaseOrderValidForSend(int purchaseOrderId)
        {
            return ExecuteScalar<int>("SELECT COUNT(IdBestillingVare) = (SELECT COUNT(IdBestillingVare) FROM BestillingVare WHERE Antall > 0 AND IdBestilling =" + purchaseOrderId.ToString() + ") AND COUNT(IdBestillingVare) > 0 AS IsSendable"
                + "  FROM BestillingVare WHERE IdBestilling = " + purchaseOrderId.ToString());
        }
    }
}
