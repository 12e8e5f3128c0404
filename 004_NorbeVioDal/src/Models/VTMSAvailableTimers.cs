/*
 * Counts of work, travel and break timers and of mileage inputs, read as ints from
 * TMSAvailableTimersView.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("TMSAvailableTimersView")]
    public class VTMSAvailableTimers
    {
        public int WorkTimers { get; set; }
        public int TravelTimers { get; set; }
        public int BreakTimers { get; set; }
        public int MileageInputs { get; set; }
    }
}
