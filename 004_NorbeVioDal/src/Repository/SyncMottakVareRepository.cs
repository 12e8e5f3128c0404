/*
 * Deletes the SyncMottakVare rows of one purchase order, matched on IdBestilling, alongside the
 * inherited base repository members.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SyncMottakVareRepository : BaseRepositoryAsync<SyncMottakVare>, ISyncMottakVareRepository
    {
        public void RemoveAllByPurchaseOrderId(int purchaseOrderId)
        {
            var sql = $"DELETE FROM SyncMottakVare WHERE IdBestilling = {purchaseOrderId}";
            Execute(sql);
        }
    }
}
