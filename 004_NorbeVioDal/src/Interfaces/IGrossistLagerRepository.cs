/*
 * Repository contract for GrossistLager, joining the sync and async base interfaces, nothing more.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IGrossistLagerRepository : IBaseRepository<GrossistLager>, IBaseRepositoryAsync<GrossistLager>
    {
    }
}
