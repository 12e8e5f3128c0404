/*
 * Immutable set of preformatted summary strings for the travel, work, break, holiday, sickness and
 * whole-day totals of a timers report. The manager fills the holiday and sickness strings only
 * when those totals are non-zero and always formats the other four.
 */
namespace NorbeVio.Bll.Managers.Reports.TimersReport
{
    public class TimersInfoBarParams
    {
        public string TravelSummaryTime { get; }
        public string WorkSummaryTime { get; }
        public string BreakSummaryTime { get; }
        public string HolidaySummaryTime { get; }
        public string SicknessSummaryTime { get; }
        public string DaySummaryTime { get; }

        /// <summary>
        /// All six arguments are strings, so their order must match the parameter list exactly; the
        /// compiler would not catch a swap.
        /// </summary>
        public TimersInfoBarParams(
            string travelSummaryTime,
            string workSummaryTime,
            string breakSummaryTime,
            string holidaySummaryTime,
            string sicknessSummaryTime,
            string daySummaryTime)
        {
            TravelSummaryTime = travelSummaryTime;
            WorkSummaryTime = workSummaryTime;
            BreakSummaryTime = breakSummaryTime;
            HolidaySummaryTime = holidaySummaryTime;
            SicknessSummaryTime = sicknessSummaryTime;
            DaySummaryTime = daySummaryTime;
        }
    }
}
