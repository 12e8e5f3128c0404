/*
 * Adds a summary count over Pakkseddel rows to the inherited repository operations.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class PakkseddelRepository : BaseRepositoryAsync<Pakkseddel>, IPakkseddelRepository
    {
        /// <summary>
        /// PurchaseOrders counts rows with AlleMottatt 0, and ToReceive counts those that also have
        /// Sendt 1. An orderId of 0 means no filter. TOTAL makes the aggregate return one row even
        /// with no matches, so rows[0] exists.
        /// </summary>
        public PurchaseOrderStatus GetPackingListStatus(int orderId)
        {
            string query = "SELECT Total (CASE WHEN AlleMottatt = 0 THEN 1 ELSE 0 END) AS PurchaseOrders, Total (CASE WHEN Sendt = 1 AND AlleMottatt = 0 THEN 1 ELSE 0 END) AS ToReceive FROM Pakkseddel";
                query += orderId == 0 ? "" : " WHERE IdOrdre = " + orderId;

            var rows = GetRows<PurchaseOrderStatus>(query);

            return rows[0];
        }
    }
}
