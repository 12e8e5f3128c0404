/*
 * Installation attached to a quote, read from QuoteReportInstallationView. It has the same columns
 * as VReportInstallation but is keyed by QuoteId rather than OrderNumber, and it declares no
 * primary key.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("QuoteReportInstallationView")]
    public class VQuoteReportInstallation
    {
        public int QuoteId { get; set; }
        public int InstallationID { get; set; }
        public string InstallationName { get; set; }
        public string InstallationBackofficeID { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string Placed { get; set; }
        public string Serves { get; set; }
    }
}
