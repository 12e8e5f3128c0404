/*
 * Repository contract for VOrderServiceTaskList, joining the sync and async base interfaces
 * without adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IOrderServiceTaskListRepository : IBaseRepository<VOrderServiceTaskList>, IBaseRepositoryAsync<VOrderServiceTaskList>
    {
    }
}
