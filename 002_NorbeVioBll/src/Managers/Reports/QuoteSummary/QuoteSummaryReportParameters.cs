/*
 * Immutable input for the quote summary report: which quote to show, and whether to show its
 * header, which is shown unless false is passed.
 */
namespace NorbeVio.Bll.Managers.Reports.QuoteSummary
{
    public class QuoteSummaryReportParameters
    {
        public int QuoteId { get; }
        public bool ShowHeader { get; }

        public QuoteSummaryReportParameters(int quoteid, bool showHeader = true)
        {
            QuoteId = quoteid;
            ShowHeader = showHeader;
        }
    }
}
