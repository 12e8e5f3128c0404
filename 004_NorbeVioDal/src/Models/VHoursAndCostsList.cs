/*
 * Read model for HoursAndCostsListView, one row per time or cost entry keyed by IdTid, joined with
 * employee, installation and income category columns. Start, stop and entry dates are text
 * columns. The three [Ignore] properties are read-only and parse them with
 * DateHelper.ConvertToSqlDate on each access, so changing a date means assigning the string
 * column.
 */
using System;
using NorbeVio.Dal.Core;
using SQLite;
using System.Xml.Serialization;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("HoursAndCostsListView")]
    [SkipInit]
    public class VHoursAndCostsList {

        [PrimaryKey]
        public int IdTid { get; set; }
        public int Ordrenummer { get; set; }

        public string Dato { get; set; }
        /// <summary>
        /// The property spelling differs from the FR_SignedHours column, so this attribute is what
        /// binds the two.
        /// </summary>
        [ColumnAttribute("FR_SignedHours")]
        public int? FrSignedhours { get; set; }
        public bool Locked { get; set; }
        public string StarttId { get; set; }
        public string SlutttId { get; set; }
        public string Info { get; set; }
        public string Formal { get; set; }
        public bool? Bilagfinnes { get; set; }
        public double? Antall { get; set; }
        public double? Sats { get; set; }
        public string LokalID { get; set; }
        public string ReellslutttId { get; set; }
        public string ReellstarttId { get; set; }
        public bool Fromtimer { get; set; }
        public string LonnsartId { get; set; }
        public int? Idlonn { get; set; }
        public string Beskrivelse { get; set; }
        public int? Enhet { get; set; }
        public int? Hourstype { get; set; }
        public bool? SatsKreves { get; set; }
        public string AnsattId { get; set; }
        public int? IdAns { get; set; }
        public string Navn { get; set; }
        public int? Signable { get; set; }
        public int FR_Installation { get; set; }
        public string Installation_IdBaksystem { get; set; }
        public string Installation_InstallationName { get; set; }
        public int FR_IncomeCategory { get; set; }
        public string IncomeCategoryId { get; set; }
        public string IncomeCategoryName { get; set; }
        public string IncomeCategoryDescription { get; set; }

        /// <summary>
        /// The result is a non-nullable DateTime, so there is no null case at this level. Whatever
        /// ConvertToSqlDate returns for a missing StarttId is what callers see.
        /// </summary>
        [Ignore]
        public DateTime StartDateTime {
            get {
                return DateHelper.ConvertToSqlDate(this.StarttId);
            }
        }
        [Ignore]
        public DateTime StopDateTime {
            get {
                return DateHelper.ConvertToSqlDate(this.SlutttId);
            }
        }
        /// <summary>
        /// This applies the same read-only conversion to the entry date held in Dato.
        /// </summary>
        [Ignore]
        public DateTime DatoDate {
            get {
                return DateHelper.ConvertToSqlDate(this.Dato);
            }
        }
    }
}
