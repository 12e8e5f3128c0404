/*
 * Repository contract for Grossist, joining the sync and async base interfaces, nothing more.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IGrossistRepository : IBaseRepository<Grossist>, IBaseRepositoryAsync<Grossist>
    {
    }
}
