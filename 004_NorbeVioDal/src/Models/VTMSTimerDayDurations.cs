/*
 * Travel, work, break and whole-day durations read as doubles from TMSTimerDayDurationsView;
 * DayDuration is its own column, not computed from the other three here.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("TMSTimerDayDurationsView")]
    public class VTMSTimerDayDurations
    {
        public double TravelDuration { get; set; }
        public double WorkDuration { get; set; }
        public double BreakDuration { get; set; }
        public double DayDuration { get; set; }
    }
}
