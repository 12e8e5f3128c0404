/*
 * Holds the date range that selects which time registrations the timers report reads.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Managers.Reports.TimersReport
{
    public class TimersReportParameters
    {
        public DateRange Range { get; set; }
    }
}
