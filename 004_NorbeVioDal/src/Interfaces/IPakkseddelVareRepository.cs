/*
 * Adds to the PakkseddelVare repository a boolean check keyed by purchase order id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPakkseddelVareRepository : IBaseRepository<PakkseddelVare>
    {
        bool IsPartialReceiption(int purchaseOrderId);
    }
}
