/*
 * Repository contract for VPurchaseOrderList_NotSent, joining the synchronous and asynchronous
 * base interfaces without adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPurchaseOrderListNotSentRepository : IBaseRepository<VPurchaseOrderList_NotSent>, IBaseRepositoryAsync<VPurchaseOrderList_NotSent>
    {
    }
}
