/*
 * EgetLager repository with a purchased count keyed by item number and an int supplier id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IEgetLagerRepository : IBaseRepository<EgetLager>
    {
        double GetPurchasedItemCount(string itemNr, int fkSupplier);
    }
}
