/*
 * Timer repository whose GetActiveTimers reads the Result column of the first row from
 * get_active_timers as an int.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class TimerRepository : BaseRepositoryAsync<Timer>, ITimerRepository
    {
        public int GetActiveTimers()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_active_timers");
        }
    }
}
