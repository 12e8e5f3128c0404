/*
 * SQLite row for a calendar appointment tied to an employee and an order. Its dates are stored as
 * text and exposed as DateTime through DateHelper. Properties marked Ignore are computed from the
 * text columns and never stored. SetDefaultValuesWhenNull fills the other text columns with empty
 * strings so that none of them is saved as null.
 */
using System;
using SQLite;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Dal.Models
{
    public class Appointment : Interfaces.Base.ISetDefaultValuesWhenNull
    {
        [PrimaryKey] [Column("ID_Appointment")] public int IdAppointment { get; set; }

        public int FR_Ansatt { get; set; }

        [MaxLength(255)] public string StartDate { get; set; }

        [MaxLength(255)] public string FinishDate { get; set; }

        [MaxLength(256)] public string Subject { get; set; }

        [MaxLength(256)] public string Location { get; set; }

        [MaxLength(512)] public string Description { get; set; }

        [Column("ChangeFlag")] public AppointmentChangeFlag ChangeFlag { get; set; }

        public int POOM_OID { get; set; }

        [Column("FR_Ordre")] public int FrOrdre { get; set; }

        public AppointmentTaskStatus TaskStatus { get; set; }

        [MaxLength(255)] public string ActualStartDate { get; set; }

        [MaxLength(255)] public string ActualEndDate { get; set; }


        #region Converted properties

        /// <summary>
        /// Parsed from the StartDate text on every read. Setting StartDate is the only way to
        /// change it.
        /// </summary>
        [Ignore]
        public DateTime StartDateTime => DateHelper.ConvertToSqlDate(StartDate);

        [Ignore]
        public DateTime FinishDateTime => DateHelper.ConvertToSqlDate(FinishDate);

        /// <summary>
        /// Nullable view of ActualStartDate. Reading parses the text through DateHelper, and
        /// writing stores the value formatted by GetDbDateTimeString back into ActualStartDate, so
        /// no separate date is kept.
        /// </summary>
        [Ignore]
        public DateTime? ActualStartDateConverted
        {
            get => DateHelper.GetNullableDateTime(ActualStartDate);
            set => ActualStartDate = DateHelper.GetDbDateTimeString(value, false);
        }

        [Ignore]
        public DateTime? ActualEndDateConverted
        {
            get => DateHelper.GetNullableDateTime(ActualEndDate);
            set => ActualEndDate = DateHelper.GetDbDateTimeString(value, false);
        }

        #endregion

        /// <summary>
        /// Defaults are applied at construction, so a new instance holds empty strings rather than
        /// nulls even before it is saved.
        /// </summary>
        public Appointment()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (StartDate == null) StartDate = string.Empty;
            if (FinishDate == null) FinishDate = string.Empty;
            if (Subject == null) Subject = string.Empty;
            if (Location == null) Location = string.Empty;
            if (Description == null) Description = string.Empty;
            if (ActualStartDate == null) ActualStartDate = string.Empty;
            if (ActualEndDate == null) ActualEndDate = string.Empty;
        }
    }
}
