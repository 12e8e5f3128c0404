/*
 * Repository contract for VTMSAvailableTimers, joining the sync and async base interfaces without
 * adding members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ITMSAvailableTimersViewRepository : IBaseRepository<VTMSAvailableTimers>, IBaseRepositoryAsync<VTMSAvailableTimers>
    {
    }
}
