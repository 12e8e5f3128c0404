/*
 * Reads FTP receive settings for each FR_Grossist from GrossistFTPReceiveListView: customer
 * number, login fields, server, packing slip folder, file format id, file prefix and supplier id
 * and name. No primary key is declared, so rows cannot be fetched with sqlite-net's Get or Find.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("GrossistFTPReceiveListView")]
    [SkipInit]
    public class VGrossistFtpReceiveList
    {
        public int IDGrossistFTP { get; set; }

        public string Navn { get; set; }

        public int FR_Grossist { get; set; }

        public string Kundenr { get; set; }

        public string BrukerID { get; set; }

        public string Passord { get; set; }

        public string ServerIP { get; set; }

        public string OrgNummer { get; set; }

        public string KatalogPakkseddel { get; set; }

        public int FR_Filformat_Pakkseddel { get; set; }

        public string Filprefiks { get; set; }

        public int PakkseddelMottaBestillt { get; set; }

        public string SupplierID { get; set; }

        public string SupplierName { get; set; }
    }
}
