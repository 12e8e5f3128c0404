/*
 * Exposes VPurchaseOrderItemsList rows only through inherited BaseRepositoryAsync operations,
 * adding nothing.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class PurchaseOrderItemsListRepository : BaseRepositoryAsync<VPurchaseOrderItemsList>, IPurchaseOrderItemsListRepository
    {
    }
}
