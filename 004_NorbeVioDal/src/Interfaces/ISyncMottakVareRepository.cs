/*
 * Adds to the SyncMottakVare repository removal keyed by a purchase order id instead of by entity.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ISyncMottakVareRepository : IBaseRepository<SyncMottakVare>
    {
        void RemoveAllByPurchaseOrderId(int purchaseOrderId);
    }
}
