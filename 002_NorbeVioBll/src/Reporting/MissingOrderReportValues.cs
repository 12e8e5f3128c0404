/*
 * Carries the four category texts a report shows, as filled in by the providers' GetMissingValues
 * methods.
 */
namespace NorbeVio.Bll.Reporting
{
    public class MissingOrderReportValues
    {
        public string DefaultCategory { get; set; }

        public string Extra1Category { get; set; }

        public string Extra2Category { get; set; }

        public string PriorityCategory { get; set; }
    }
}
