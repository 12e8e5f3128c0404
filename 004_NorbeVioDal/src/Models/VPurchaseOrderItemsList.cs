/*
 * Reads rows from PurchaseOrderItemsListView, each with IdBestillingVare and IdBestilling plus
 * item, price, quantity, receipt and wholesaler columns; VPurchaseOrderItemsListStore reuses all
 * of them from a second view.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("PurchaseOrderItemsListView")]
    [SkipInit]
    public class VPurchaseOrderItemsList
    {
        public int IdBestillingVare { get; set; }

        public int IdBestilling { get; set; }

        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        public string Beskrivelse { get; set; }

        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

        /// <summary>
        /// Antall, AntallBruk, RestAntall and AntallPakkseddel are doubles, while Mottatt is an
        /// integer.
        /// </summary>
        public double Antall { get; set; }

        public int Mottatt { get; set; }

        public double AntallBruk { get; set; }

        public int Lagersted { get; set; }

        public double RestAntall { get; set; }

        public double BestillingsEnhet { get; set; }

        public string VareNummer2 { get; set; }

        public string VareGruppe { get; set; }

        public double KostPris { get; set; }

        public string URL { get; set; }

        public int LinjeNummer { get; set; }

        public double AntallPakkseddel { get; set; }

        /// <summary>
        /// OriginalVareNummer is typed as a double, even though VareNummer is a string.
        /// </summary>
        public double OriginalVareNummer { get; set; }

        public int ItemAlreadyOnOrder { get; set; }

        public string GrossistID { get; set; }

        public string GrossistNavn { get; set; }

        public string SortVarenummer { get; set; }

        public int StockLevel { get; set; }
    }
}
