/*
 * Adds to the Timer repository a parameterless query that returns an int.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
namespace NorbeVio.Dal.Interfaces
{
    public interface ITimerRepository : IBaseRepository<Timer>
    {
        int GetActiveTimers();
    }
}
