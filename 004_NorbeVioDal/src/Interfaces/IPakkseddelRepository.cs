/*
 * Adds to the Pakkseddel repository a PurchaseOrderStatus query for one order id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPakkseddelRepository : IBaseRepository<Pakkseddel>
    {
        PurchaseOrderStatus GetPackingListStatus(int orderId);
    }
}
