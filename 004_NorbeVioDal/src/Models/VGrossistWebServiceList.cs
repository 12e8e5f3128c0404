/*
 * Reads web service settings for each FR_Grossist from GrossistFTPWebServiceListView; it shares
 * IDGrossistFTP, Navn, FR_Grossist, Kundenr and the supplier columns with VGrossistFtpReceiveList
 * but replaces the FTP fields with VS-prefixed ones.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("GrossistFTPWebServiceListView")]
    [SkipInit]
    public class VGrossistWebServiceList
    {
        public int IDGrossistFTP { get; set; }

        public string Navn { get; set; }

        public int FR_Grossist { get; set; }

        public string Kundenr { get; set; }

        public string VSKundenr { get; set; }

        public string VSBrukerID { get; set; }

        public string VSPassord { get; set; }

        public string VSServerIP { get; set; }

        public string VSKommando { get; set; }

        public int FR_Filformat_VS { get; set; }

        public string SupplierID { get; set; }

        public string SupplierName { get; set; }
    }
}
