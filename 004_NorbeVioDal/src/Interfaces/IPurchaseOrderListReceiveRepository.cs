/*
 * Repository contract for VPurchaseOrderList_Receive, joining the synchronous and asynchronous
 * base interfaces without adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPurchaseOrderListReceiveRepository : IBaseRepository<VPurchaseOrderList_Receive>, IBaseRepositoryAsync<VPurchaseOrderList_Receive>
    {
    }
}
