/*
 * Sync and async base repository for Bestilling records, with nothing added.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IBestillingRepository : IBaseRepository<Bestilling>, IBaseRepositoryAsync<Bestilling>
    {
    }
}
