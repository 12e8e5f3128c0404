/*
 * Repository contract for VPurchaseOrderList_Finished, joining the synchronous and asynchronous
 * base interfaces without adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPurchaseOrderListFinishedRepository : IBaseRepository<VPurchaseOrderList_Finished>, IBaseRepositoryAsync<VPurchaseOrderList_Finished>
    {
    }
}
