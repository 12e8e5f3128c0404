/*
 * Repository contract for PurchaseOrderShoppingCart, joining the synchronous and asynchronous base
 * interfaces without adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPurchaseOrderShoppingCartRepository : IBaseRepository<PurchaseOrderShoppingCart>, IBaseRepositoryAsync<PurchaseOrderShoppingCart>
    {
    }
}
