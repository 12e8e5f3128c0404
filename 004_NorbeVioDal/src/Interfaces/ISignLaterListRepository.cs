/*
 * Repository contract for VSignLater, joining the sync and async base interfaces, nothing more.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ISignLaterListRepository : IBaseRepository<VSignLater>, IBaseRepositoryAsync<VSignLater>
    {
    }
}
