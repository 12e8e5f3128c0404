/*
 * Maps one installation row for sqlite-net: customer address, equipment details, contract ids,
 * default order values and picture state sit in plain columns, with every date kept as text. Six
 * [Ignore] properties expose those date columns as nullable DateTime, reading through
 * DateHelper.GetNullableDateTime and writing through DateHelper.ConvertToSqlDateText. The
 * constructor runs SetDefaultValuesWhenNull, so a new object starts with empty strings. The date
 * setters can put null back, so code that needs non-null text must call SetDefaultValuesWhenNull
 * again after assigning them.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class Installation : ISetDefaultValuesWhenNull
    {
        #region Db Fields

        /// <summary>
        /// There is no AutoIncrement, so the caller must set this key before insert; sqlite-net
        /// uses it to find the row on update and delete.
        /// </summary>
        [PrimaryKey]
        public Int32 ID_Installation { get; set; }
        /// <summary>
        /// sqlite-net writes MaxLength values into the table definition it creates, but SQLite does
        /// not enforce them, so longer text is stored unchanged.
        /// </summary>
        [MaxLength(20)]
        public String IdBaksystem { get; set; }
        [MaxLength(255)]
        public String InstallationName { get; set; }
        /// <summary>
        /// This date is stored as text; read and write it as a DateTime through InstalledDateDate
        /// below rather than formatting it by hand.
        /// </summary>
        [MaxLength(255)]
        public String InstalledDate { get; set; }
        [MaxLength(255)]
        public String LastServiceDate { get; set; }
        [MaxLength(255)]
        public String LastRepairDate { get; set; }
        [MaxLength(255)]
        public String ScanningValue { get; set; }
        public Int32 EstimatedTravelTime { get; set; }
        public Int32 TravelDistance { get; set; }
        public Int32 FR_PreferredEmployee { get; set; }
        public Int32 FR_PreferredEmployee2 { get; set; }
        public Int32 FR_Ansatte { get; set; }
        public Int32 FR_Kunde { get; set; }
        [MaxLength(255)]
        public String WarrantyStartDate { get; set; }
        public Int32 WarrantyPeriod { get; set; }
        /// <summary>
        /// sqlite-net stores enum columns as their integer value, so renumbering InstallationStatus
        /// members changes the meaning of existing rows.
        /// </summary>
        public InstallationStatus InstallationStatus { get; set; }
        [MaxLength(40)]
        public String KundeNavn { get; set; }
        [MaxLength(20)]
        public String KundeId { get; set; }
        [MaxLength(40)]
        public String Adresse1 { get; set; }
        [MaxLength(10)]
        public String Gatenummer { get; set; }
        [MaxLength(40)]
        public String Adresse2 { get; set; }
        [MaxLength(10)]
        public String Postnummer { get; set; }
        [MaxLength(30)]
        public String Poststed { get; set; }
        [MaxLength(60)]
        public String AdresseNavn { get; set; }
        public Int32 Longitude { get; set; }
        public Int32 Latitude { get; set; }
        public Int32 ActiveServiceContact { get; set; }
        public Int32 ActiveRepairContract { get; set; }
        [MaxLength(50)]
        public String Adresse3 { get; set; }
        [MaxLength(50)]
        public String Adresse4 { get; set; }
        [MaxLength(5)]
        public String Land { get; set; }
        /// <summary>
        /// The column name is EquipmentType but it holds InstallationType values, stored as
        /// integers like InstallationStatus.
        /// </summary>
        public InstallationType EquipmentType { get; set; }
        [MaxLength(255)]
        public String Manufacturer { get; set; }
        [MaxLength(255)]
        public String ManufacturingDate { get; set; }
        [MaxLength(255)]
        public String Model { get; set; }
        [MaxLength(255)]
        public String SerialNumber { get; set; }
        [MaxLength(8192)]
        public String Comment { get; set; }
        [MaxLength(8000)]
        public String EquipmentPlaced { get; set; }
        [MaxLength(8000)]
        public String EquipmentServes { get; set; }
        public Int32 FR_Installation { get; set; }
        public Int32 InstallationOrigin { get; set; }
        public Int32 DefaultCategory0RO { get; set; }
        public Int32 DefaultCategory1RO { get; set; }
        public Int32 DefaultCategory10RO { get; set; }
        public Int32 DefaultCategory999RO { get; set; }
        [MaxLength(50)]
        public String DefaultKunderefRO { get; set; }
        [MaxLength(50)]
        public String DefaultHovedordreRO { get; set; }
        [MaxLength(50)]
        public String DefaultRekvisisjonRO { get; set; }
        [MaxLength(8192)]
        public String DefaultMeldingRO { get; set; }
        public Int32 Changed { get; set; }
        public Int32 FR_EquipmentType { get; set; }
        public Int32 FR_Kategori { get; set; }
        [MaxLength(256)]
        public String PictureFilePath { get; set; }
        public Int32 PictureExistsOnServer { get; set; }
        [MaxLength(20)]
        public String ActiveServiceContractID { get; set; }
        [MaxLength(20)]
        public String ActiveRepairContractID { get; set; }
        public Int32 PictureChanged { get; set; }
        public Int32 ItemType { get; set; }
        [MaxLength(255)]
        public String LastCommentDateServer { get; set; }

        #endregion

        #region Handyman App Properties

        /// <summary>
        /// It has no [Ignore], so unlike the DateTime wrappers below it is a stored column, written
        /// with every insert or update.
        /// </summary>
        public Boolean HasNewLocalComments { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Runs the null-to-empty pass right after construction; the number, enum and Boolean
        /// columns simply start at zero or false.
        /// </summary>
        public Installation()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Custom Fields

        /// <summary>
        /// The getter parses InstalledDate again on every read. The setter writes null for a null
        /// value and otherwise the text from ConvertToSqlDateText, so clearing the date leaves the
        /// column null rather than empty.
        /// </summary>
        [Ignore]
        public DateTime? InstalledDateDate {
            get { return DateHelper.GetNullableDateTime(InstalledDate); }
            set { InstalledDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }

        /// <summary>
        /// Follows the same pattern as InstalledDateDate, over LastRepairDate: null in gives a null
        /// column.
        /// </summary>
        [Ignore]
        public DateTime? LastRepairDateDate {
            get { return DateHelper.GetNullableDateTime(LastRepairDate); }
            set { LastRepairDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }
        
        /// <summary>
        /// Follows the same pattern over LastServiceDate.
        /// </summary>
        [Ignore]
        public DateTime? LastServiceDateDate {
            get { return DateHelper.GetNullableDateTime(LastServiceDate); }
            set { LastServiceDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }

        /// <summary>
        /// Follows the same pattern over WarrantyStartDate; WarrantyPeriod is a separate integer
        /// column and is not combined with it here.
        /// </summary>
        [Ignore]
        public DateTime? WarrantyStartDateDate {
            get { return DateHelper.GetNullableDateTime(WarrantyStartDate); }
            set { WarrantyStartDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }

        /// <summary>
        /// Follows the same pattern over ManufacturingDate.
        /// </summary>
        [Ignore]
        public DateTime? ManufacturingDateDate {
            get { return DateHelper.GetNullableDateTime(ManufacturingDate); }
            set { ManufacturingDate = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }

        /// <summary>
        /// Follows the same pattern over LastCommentDateServer.
        /// </summary>
        [Ignore]
        public DateTime? LastCommentDateServerDate
        {
            get { return DateHelper.GetNullableDateTime(LastCommentDateServer); }
            set { LastCommentDateServer = value.HasValue ? DateHelper.ConvertToSqlDateText(value.GetValueOrDefault(), false) : null; }
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Replaces null with string.Empty in each of the string columns; number, enum and Boolean
        /// columns are left alone because they cannot be null. Running it twice changes nothing, so
        /// it can be called again after the date setters to restore the empty-string rule.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (IdBaksystem == null)
                IdBaksystem = string.Empty;

            if (InstallationName == null)
                InstallationName = string.Empty;

            // Date text also becomes empty here, so a date never set reads as empty while one
            // cleared through a *Date setter reads as null until this runs again.
            if (InstalledDate == null)
                InstalledDate = string.Empty;

            if (LastServiceDate == null)
                LastServiceDate = string.Empty;

            if (LastRepairDate == null)
                LastRepairDate = string.Empty;

            if (ScanningValue == null)
                ScanningValue = string.Empty;

            if (WarrantyStartDate == null)
                WarrantyStartDate = string.Empty;

            if (KundeNavn == null)
                KundeNavn = string.Empty;

            if (KundeId == null)
                KundeId = string.Empty;

            if (Adresse1 == null)
                Adresse1 = string.Empty;

            if (Gatenummer == null)
                Gatenummer = string.Empty;

            if (Adresse2 == null)
                Adresse2 = string.Empty;

            if (Postnummer == null)
                Postnummer = string.Empty;

            if (Poststed == null)
                Poststed = string.Empty;

            if (AdresseNavn == null)
                AdresseNavn = string.Empty;

            if (Adresse3 == null)
                Adresse3 = string.Empty;

            if (Adresse4 == null)
                Adresse4 = string.Empty;

            if (Land == null)
                Land = string.Empty;

            if (Manufacturer == null)
                Manufacturer = string.Empty;

            if (ManufacturingDate == null)
                ManufacturingDate = string.Empty;

            if (Model == null)
                Model = string.Empty;

            if (SerialNumber == null)
                SerialNumber = string.Empty;

            if (Comment == null)
                Comment = string.Empty;

            if (EquipmentPlaced == null)
                EquipmentPlaced = string.Empty;

            if (EquipmentServes == null)
                EquipmentServes = string.Empty;

            if (DefaultKunderefRO == null)
                DefaultKunderefRO = string.Empty;

            if (DefaultHovedordreRO == null)
                DefaultHovedordreRO = string.Empty;

            if (DefaultRekvisisjonRO == null)
                DefaultRekvisisjonRO = string.Empty;

            if (DefaultMeldingRO == null)
                DefaultMeldingRO = string.Empty;

            if (PictureFilePath == null)
                PictureFilePath = string.Empty;

            if (ActiveServiceContractID == null)
                ActiveServiceContractID = string.Empty;

            if (ActiveRepairContractID == null)
                ActiveRepairContractID = string.Empty;

            if (LastCommentDateServer == null)
                LastCommentDateServer = string.Empty;
        }

        #endregion
    }
}
