/*
 * Stores one event row keyed by an auto-incremented IdTimerEvent, with FR_ integer fields, a
 * duration, odometer, status and integer GPS values. Three time values live in text columns behind
 * [Ignore] wrappers: Date converts through the non-nullable ConvertToSqlDate pair, while RealDate
 * and GPSTimestamp go through the nullable GetNullableDateTime pair. The constructor sets all five
 * strings to empty.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class TimerEvent : ISetDefaultValuesWhenNull
    {
        public TimerEvent()
        {
            SetDefaultValuesWhenNull();
        }
        #region Properties
        /// <summary>
        /// Uses the same helper pair as the Dato wrappers in TidAnnet and Timeliste, not the
        /// GetDbDateTimeString pair used for RealDate below.
        /// </summary>
        [IgnoreAttribute]
        public DateTime DateDateTime
        {
            get => DateHelper.ConvertToSqlDate(Date);
            set => Date = DateHelper.ConvertToSqlDateText(value);
        }

        [IgnoreAttribute]
        public DateTime? RealDateDateTime
        {
            get => DateHelper.GetNullableDateTime(RealDate);
            set => RealDate = DateHelper.GetDbDateTimeString(value);
        }

        [IgnoreAttribute]
        public DateTime? GPSTimestampDateTime
        {
            get => DateHelper.GetNullableDateTime(GPSTimestamp);
            set => GPSTimestamp = DateHelper.GetDbDateTimeString(value);
        }

        #endregion

        #region Database ID parameters
        /// <summary>
        /// Leave at zero on insert so the database assigns the key, which sqlite-net then writes
        /// back here.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IdTimerEvent { get; set; }
        #endregion

        public int FR_Order { get; set; }
        public int FR_Employee { get; set; }
        public int FR_Salarycode { get; set; }
        
        [Obsolete("Use DateDateTime")]
        [MaxLength(255)]
        public string Date { get; set; }
        
        [Obsolete("Use RealDateDateTime")]
        [MaxLength(255)]
        public string RealDate { get; set; }
        public double Duration { get; set; }
        
        /// <summary>
        /// The property is named TimerEventType but its column is TimerType, so raw SQL and queries
        /// by column name must use TimerType.
        /// </summary>
        [Column("TimerType")] 
        public TimerEventType TimerEventType { get; set; }
        
        /// <summary>
        /// Int columns, so any fractional coordinate must be converted before it is assigned.
        /// </summary>
        public int Longitude { get; set; }
        public int Latitude { get; set; }
        public double Odometer { get; set; }
        public int Status { get; set; }
        
        [Obsolete("Use GPSTimestampDateTime")]
        [MaxLength(255)]
        public string GPSTimestamp { get; set; }
        
        [MaxLength(20)]
        public string OrdreNummer { get; set; }
        
        [MaxLength(40)]
        public string KundeNavn { get; set; }
        public int FR_IncomeCategory { get; set; }

        #region Helpers
        /// <summary>
        /// Only the five text columns need defaults; the FR_ fields, Duration and the enum start at
        /// their zero values.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Date == null)
            {
                Date = string.Empty;
            }

            if (RealDate == null)
            {
                RealDate = string.Empty;
            }

            if (GPSTimestamp == null)
            {
                GPSTimestamp = string.Empty;
            }

            if (OrdreNummer == null)
            {
                OrdreNummer = string.Empty;
            }

            if (KundeNavn == null)
            {
                KundeNavn = string.Empty;
            }
        }
        #endregion
    }
}
