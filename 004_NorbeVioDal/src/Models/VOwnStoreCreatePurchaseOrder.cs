/*
 * Reads OwnStoreCreatePurchaseOrderView rows for each VareNummer and FR_Grossist, with stock
 * levels, prices, counting state and ItemCountToPurchase.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("OwnStoreCreatePurchaseOrderView")]
    [SkipInit]
    public class VOwnStoreCreatePurchaseOrder
    {
        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        public string Beskrivelse { get; set; }

        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

        /// <summary>
        /// Beholdning is a double while BeholdningMaks and BeholdningMin are integers, so
        /// comparisons between them mix numeric types.
        /// </summary>
        public double Beholdning { get; set; }

        public int BeholdningMaks { get; set; }

        public int BeholdningMin { get; set; }

        public bool Lagerstyres { get; set; }

        public double BestillingsEnhet { get; set; }

        public string VareNummer2 { get; set; }

        public string VareGruppe { get; set; }

        public double KostPris { get; set; }

        public string URL { get; set; }

        /// <summary>
        /// DatoSistBrukt stays as text; nothing in this class parses it.
        /// </summary>
        public string DatoSistBrukt { get; set; }

        public bool IsCounted { get; set; }

        public double CountQuantity { get; set; }

        public double ItemCountToPurchase { get; set; }
    }
}
