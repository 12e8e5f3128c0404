/*
 * Stores one row keyed by an auto-incremented IdTimer, with FR_ integer fields, a TimerType,
 * mileage and odometer doubles, integer GPS values and free text. Five time values are text
 * columns with no MaxLength; [Ignore] wrappers convert them through DateHelper, StartDateTime as a
 * non-nullable DateTime via GetDateTime and the other four as DateTime? via GetNullableDateTime,
 * all written back through GetDbDateTimeString. The constructor replaces every null string with
 * empty text, including the four obsolete time columns and GPSTimestamp.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class Timer : ISetDefaultValuesWhenNull
    {
        public Timer()
        {
            SetDefaultValuesWhenNull();
        }

        #region Properties

        /// <summary>
        /// The only non-nullable wrapper here, so a missing StartTime cannot surface as null; what
        /// empty text turns into is decided by GetDateTime.
        /// </summary>
        [IgnoreAttribute]
        public DateTime StartDateTime
        {
            get => DateHelper.GetDateTime(StartTime);
            set => StartTime = DateHelper.GetDbDateTimeString(value);
        }

        /// <summary>
        /// A null assigned here still overwrites StopTime with GetDbDateTimeString's result for
        /// null.
        /// </summary>
        [IgnoreAttribute]
        public DateTime? StopDateTime
        {
            get => DateHelper.GetNullableDateTime(StopTime);
            set => StopTime = DateHelper.GetDbDateTimeString(value);
        }

        [IgnoreAttribute]
        public DateTime? RealStartDateTime
        {
            get => DateHelper.GetNullableDateTime(RealStartTime);
            set => RealStartTime = DateHelper.GetDbDateTimeString(value);
        }

        [IgnoreAttribute]
        public DateTime? RealStopDateTime
        {
            get => DateHelper.GetNullableDateTime(RealStopTime);
            set => RealStopTime = DateHelper.GetDbDateTimeString(value);
        }

        /// <summary>
        /// GPSTimestamp is declared with the other fields further down but follows the same
        /// nullable pattern as the stop and real-time wrappers.
        /// </summary>
        [IgnoreAttribute]
        public DateTime? GPSTimestampDateTime
        {
            get => DateHelper.GetNullableDateTime(GPSTimestamp);
            set => GPSTimestamp = DateHelper.GetDbDateTimeString(value);
        }
        #endregion

        #region Database ID parameters
        /// <summary>
        /// Leave at zero on insert; the database assigns the key and sqlite-net writes it back into
        /// this property.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IdTimer { get; set; }
        #endregion

        #region Deprecated parameters
        /// <summary>
        /// These strings carry no MaxLength, unlike the text columns in TidAnnet and TimerEvent, so
        /// no length is declared for them in the table.
        /// </summary>
        [Obsolete("Use StartDateTime")]
        public string StartTime { get; set; }
        
        [Obsolete("Use StopDateTime")]
        public string StopTime { get; set; }
        
        [Obsolete("Use RealStartDateTime")]
        public string RealStartTime { get; set; }
        
        [Obsolete("Use RealStopDateTime")]
        public string RealStopTime { get; set; }
        #endregion

        public int FR_Order { get; set; }
        public int FR_Employee { get; set; }
        public int FR_Task { get; set; }
        public int FR_SalaryCode { get; set; }
        /// <summary>
        /// By default sqlite-net stores an enum as its integer value, so renumbering TimerType
        /// members would change how saved rows read back.
        /// </summary>
        public TimerType Type { get; set; }
        public double StartMileage { get; set; }
        public double StopMileage { get; set; }
        /// <summary>
        /// Longitude and Latitude are int columns, so any fractional coordinate must be converted
        /// before assignment; this class applies no scaling.
        /// </summary>
        public int Longitude { get; set; }
        public int Latitude { get; set; }
        public double OdometerReading { get; set; }
        public string KB1 { get; set; }
        public string KB2 { get; set; }
        public string Fase { get; set; }
        public string Info { get; set; }
        public string OrdreNummer { get; set; }
        public string KundeNavn { get; set; }
        [Obsolete("Use GPSTimestampDateTime")]
        public string GPSTimestamp { get; set; }
        public int FR_Installation { get; set; }
        public int FR_IncomeCategory { get; set; }

        #region Helpers
        /// <summary>
        /// Covers all eleven string properties; StartMileage, StopMileage and the other numeric
        /// fields stay at their zero defaults on a new object.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (StartTime == null)
            {
                StartTime = string.Empty;
            }

            if (StopTime == null)
            {
                StopTime = string.Empty;
            }

            if (RealStartTime == null)
            {
                RealStartTime = string.Empty;
            }

            if (RealStopTime == null)
            {
                RealStopTime = string.Empty;
            }

            if (KB1 == null)
            {
                KB1 = string.Empty;
            }

            if (KB2 == null)
            {
                KB2 = string.Empty;
            }

            if (Fase == null)
            {
                Fase = string.Empty;
            }

            if (Info == null)
            {
                Info = string.Empty;
            }

            if (OrdreNummer == null)
            {
                OrdreNummer = string.Empty;
            }

            if (KundeNavn == null)
            {
                KundeNavn = string.Empty;
            }

            if (GPSTimestamp == null)
            {
                GPSTimestamp = string.Empty;
            }
        }
        #endregion
    }
}
