/*
 * Read model for InstallationListView, one row per installation keyed by the ID_Installation
 * column. It has customer, address, contract, default-value and equipment detail columns. Four
 * date columns are kept as text, each with an [Ignore] DateTime? twin that parses on read and
 * formats on write through DateHelper. EquipmentType and InstallationStatus are stored through
 * their enum types.
 */
using System;
using NorbeVio.Dal.Core;
using SQLite;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("InstallationListView")]
    [SkipInit]
    public class VInstallationList {
        /// <summary>
        /// The property is named InstallationId but binds to the ID_Installation column, which is
        /// also the primary key.
        /// </summary>
        [PrimaryKey]
        [ColumnAttribute("ID_Installation")]
        public int InstallationId { get; set; }
        public string IdBaksystem { get; set; }

        public string InstallationName { get; set; }
        public int FR_Kunde { get; set; }
        public string KundeNavn { get; set; }
        public int KundeId { get; set; }
        public string Adresse1 { get; set; }
        public string Gatenummer { get; set; }
        public string Adresse2 { get; set; }
        public string Postnummer { get; set; }
        public string Poststed { get; set; }
        public string AdresseNavn { get; set; }
        /// <summary>
        /// Longitude and Latitude stay raw integers here, and no scaled double is derived from
        /// them, unlike VOrderList.
        /// </summary>
        public int Longitude { get; set; }
        public int Latitude { get; set; }
        public string Adresse3 { get; set; }
        public string Adresse4 { get; set; }
        public string Land { get; set; }

        public int ActiveServiceContact { get; set; }
        public int ActiveRepairContract { get; set; }
        public InstallationType EquipmentType { get; set; }
        public string SortAddress { get; set; }
        public string SerialNumber { get; set; }

        /* Handyman */
        public int FR_Installation { get; set; }
        public int InstallationOrigin { get; set; }
        public string ScanningValue { get; set; }
        public int DefaultCategory1RO { get; set; }
        public int DefaultCategory0RO { get; set; }
        public int DefaultCategory10RO { get; set; }
        public int DefaultCategory999RO { get; set; }
        public string DefaultKunderefRO { get; set; }
        public string DefaultHovedordreRO { get; set; }
        public string DefaultRekvisisjonRO { get; set; }
        public string DefaultMeldingRO { get; set; }
        public InstallationStatus InstallationStatus { get; set; }
        public int FR_PreferredEmployee { get; set; }
        public int FR_PreferredEmployee2 { get; set; }
        public bool ActiveContract { get; set; }
        public int FR_Ansatte { get; set; }
        public string EquipmentPlaced { get; set; }
        public string EquipmentServes { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string WarrantyEndDate { get; set; }
        public string LastServiceDate { get; set; }
        public string LastRepairDate { get; set; }
        public string LastCommentDateServer { get; set; }
        public bool HasNewLocalComments { get; set; }

        /// <summary>
        /// On null the setter writes null, not an empty string. GetValueOrDefault runs only in the
        /// HasValue branch, so it always yields the assigned date. The three date pairs below
        /// follow the same pattern.
        /// </summary>
        [Ignore]
        public DateTime? WarrantyEndDateDate {
            get { return DateHelper.GetNullableDateTime(WarrantyEndDate); }
            set { WarrantyEndDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault()) : null; }
        }
        [Ignore]
        public DateTime? LastServiceDateDate {
            get { return DateHelper.GetNullableDateTime(LastServiceDate); }
            set { LastServiceDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault()) : null; }
        }
        [Ignore]
        public DateTime? LastRepairDateDate {
            get { return DateHelper.GetNullableDateTime(LastRepairDate); }
            set { LastRepairDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault()) : null; }
        }
        /// <summary>
        /// The server's last comment date uses the same pattern. HasNewLocalComments is a separate
        /// stored flag and is not derived from this date.
        /// </summary>
        [Ignore]
        public DateTime? LastCommentDateServerDate {
            get { return DateHelper.GetNullableDateTime(LastCommentDateServer); }
            set { LastCommentDateServer = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault()) : null; }
        }
    }
}
