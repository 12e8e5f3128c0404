/*
 * Read model for MaterialListView, one row per material line keyed by IdMatr. It has item, price,
 * quantity, picking, serial number, employee, store, wholesaler, category and installation
 * columns. The line's date is text in Dato, and DatoDate converts it both ways through DateHelper,
 * so writing DatoDate replaces the stored string.
 */
using System;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Core;
using SQLite;

namespace NorbeVio.Dal.Models {
    [Table("MaterialListView")]
    [SkipInit]
    public class VMaterialList {
        
        [PrimaryKey]
        public int IdMatr { get; set; }
        public int? Ordrenummer { get; set; }
        public string Dato { get; set; }

        public string Varenummer { get; set; }
        public string Beskrivelse { get; set; }
        public string Enhet { get; set; }
        public double? Pris { get; set; }
        /// <summary>
        /// Antall is the only non-nullable quantity. Pris, TotalPrice, PlannedQuantity,
        /// BestiltAntall and AntallPlukk may be null, and code reading them has to handle that.
        /// </summary>
        public double Antall { get; set; }
        public double? TotalPrice { get; set; }
        public double? PlannedQuantity { get; set; }
        public bool PlukkFerdig { get; set; }
        public double? BestiltAntall { get; set; }
        public double? AntallPlukk { get; set; }
        public int? Innstalled { get; set; }
        public string Referanse { get; set; }
        public int? Bestilling { get; set; }
        public bool Locked { get; set; }
        public string Varenummer2 { get; set; }
        /// <summary>
        /// This binds SerieNummer to the Serienummer column, whose name differs only in casing.
        /// </summary>
        [Column("Serienummer")]
        public string SerieNummer { get; set; }
        public int? SerienummerKreves { get; set; }
        public string AnsattID { get; set; }
        public string EmployeeName { get; set; }
        public string LagerID { get; set; }
        public string StoreName { get; set; }
        public string GrossistID { get; set; }
        public string GrossistNavn { get; set; }

        /* Handyman */
        public int FR_Installation { get; set; }
        public string SortVarenummer { get; set; }
        public string CategoryBackofficeID { get; set; }
        public string CategoryName { get; set; }
        public int? IdMatrInstalled { get; set; }
        public string Installation_IdBaksystem { get; set; }
        public string Installation_InstallationName { get; set; }
        public int FR_RelatedMaterial { get; set; }
        public int FR_Grossist { get; set; }

        /// <summary>
        /// The property is non-nullable in both directions. The setter calls ConvertToSqlDateText
        /// with false as a second argument, where VInstallationList uses the one-argument form.
        /// </summary>
        [Ignore]
        public DateTime DatoDate {
            get {
                return DateHelper.ConvertToSqlDate(Dato);
            }
            set {
                Dato = DateHelper.ConvertToSqlDateText(value, false);
            }
        }
    }
}
