/*
 * Repository contract for TimerEvent, joining the sync and async base interfaces, nothing more.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ITimerEventRepository : IBaseRepository<TimerEvent>, IBaseRepositoryAsync<TimerEvent>
    {
    }
}
