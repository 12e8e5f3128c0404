/*
 * Installation attached to an order report, read from ReportInstallationView;
 * VQuoteReportInstallation has the same columns keyed by QuoteId.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReportInstallationView")]
    public class VReportInstallation
    {
        /// <summary>
        /// OrderNumber ties each row to its order, and with no PrimaryKey declared, several rows
        /// may share it.
        /// </summary>
        public int OrderNumber { get; set; }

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
