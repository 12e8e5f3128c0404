/*
 * Carries one purchase order line for confirmation as a flat set of settable properties with no
 * logic. Quantities, prices and rates are doubles, while identifiers, line number and store
 * location are ints.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class PurchaseOrderConfirmItemModel
    {
        public int IdBestillingVare { get; set; }

        public int IdBestilling { get; set; }

        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        public string Beskrivelse { get; set; }

        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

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

        public string OriginalVareNummer { get; set; }

        /// <summary>
        /// Nothing in this class sets this flag, so it stays false until a caller assigns it.
        /// </summary>
        public bool ItemAlreadyOnOrder { get; set; }
    }
}
