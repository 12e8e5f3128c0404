/*
 * Repository for TimerEvent rows with only the inherited generic operations. It is internal to the
 * assembly.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class TimerEventRepository : BaseRepositoryAsync<TimerEvent>, ITimerEventRepository
    {
    }
}
