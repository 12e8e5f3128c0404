/*
 * Pairs a chosen report period with a date range, both freely settable.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.TimersReport
{
    public class TimersReportFilterParams
    {
        public TimersReportPeriod Period { get; set; }
        public DateRange Range { get; set; }
    }
}
