/*
 * Read model for OwnStoreItemListView, one row per stock item with stock level, minimum and
 * maximum, order unit, wholesaler and counting columns. DatoSistBrukt holds the last-used date as
 * text, and LastUsedDateTime converts it both ways through DateHelper.
 */
using NorbeVio.Dal.Core;
using SQLite;
using System;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("OwnStoreItemListView")]
    [SkipInit]
    public class VOwnStore {
        public int ID_EgetLager { get; set; }
        public string VareNummer { get; set; }
        public int FR_Grossist { get; set; }
        public string Beskrivelse { get; set; }
        public string Enhet { get; set; }
        public double Beholdning { get; set; }
        public bool Lagerstyres { get; set; }
        public double BestillingsEnhet { get; set; }
        public string VareNummer2 { get; set; }
        public string DatoSistBrukt { get; set; }
        public int BeholdningMaks { get; set; }
        public int BeholdningMin { get; set; }
        public string GrossistID { get; set; }
        public string GrossistNavn { get; set; }
        public bool IsCounted { get; set; }
        public double CountQuantity { get; set; }
        public bool SortVarenummer { get; set; }

        /// <summary>
        /// The setter hands the nullable value straight to GetDbDateTimeString without branching on
        /// HasValue. What a null stores is therefore whatever that overload returns, unlike models
        /// that write string.Empty or null themselves.
        /// </summary>
        [Ignore]
        public DateTime? LastUsedDateTime {
            get {
                return DateHelper.GetNullableDateTime(DatoSistBrukt);
            }
            set {
                DatoSistBrukt = DateHelper.GetDbDateTimeString(value);
            }
        }
    }
}
