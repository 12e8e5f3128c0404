/*
 * Per-employee totals of hours, km and other; unlike the view rows beside it, it has no Table or
 * SkipInit attribute.
 */
namespace NorbeVio.Dal.Models
{
    public class VReportHoursSummaryTotals
    {
        public int EmployeeID { get; set; }
        public double Hours { get; set; }
        public double Km { get; set; }
        public double Other { get; set; }
    }
}
