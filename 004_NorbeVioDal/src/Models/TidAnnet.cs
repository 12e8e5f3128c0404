/*
 * Represents one row keyed by IdTid that combines hour counts, mileage fields, a price and cost
 * pair with their origin enums, and five time values. The time values are persisted as text; five
 * [Ignore] wrappers convert them on every access, three non-nullable ones through ConvertToSqlDate
 * and ConvertToSqlDateText and two nullable ones through GetNullableDateTime and
 * GetDbDateTimeString. Because each column is tied to one helper pair by its wrapper, code that
 * writes the raw text directly has to match the format that pair reads. The constructor sets every
 * string property to empty so none starts as null.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class TidAnnet : ISetDefaultValuesWhenNull
    {
        public TidAnnet()
        {
            SetDefaultValuesWhenNull();
        }
        #region Properties

        /// <summary>
        /// Returns DateTime, not DateTime?, so an unset StartTid cannot be reported as null; what
        /// the empty text from the constructor becomes is decided by ConvertToSqlDate alone.
        /// </summary>
        [IgnoreAttribute]
        public DateTime StartDateTime
        {
            get => DateHelper.ConvertToSqlDate(StartTid);
            set => StartTid = DateHelper.ConvertToSqlDateText(value);
        }

        [IgnoreAttribute]
        public DateTime StopDateTime
        {
            get => DateHelper.ConvertToSqlDate(SluttTid);
            set => SluttTid = DateHelper.ConvertToSqlDateText(value);
        }

        /// <summary>
        /// Wraps Dato in the same way; none of these wrappers reads or changes TidFra or TidTil,
        /// which remain separate text columns.
        /// </summary>
        [IgnoreAttribute]
        public DateTime DatoDate
        {
            get => DateHelper.ConvertToSqlDate(Dato);
            set => Dato = DateHelper.ConvertToSqlDateText(value);
        }

        /// <summary>
        /// Nullable pair: a null assigned here is passed to GetDbDateTimeString and its result
        /// replaces ReellStartTid.
        /// </summary>
        [IgnoreAttribute]
        public DateTime? RealStartDateTime
        {
            get => DateHelper.GetNullableDateTime(ReellStartTid);
            set => ReellStartTid = DateHelper.GetDbDateTimeString(value);
        }

        [IgnoreAttribute]
        public DateTime? RealStopDateTime
        {
            get => DateHelper.GetNullableDateTime(ReellSluttTid);
            set => ReellSluttTid = DateHelper.GetDbDateTimeString(value);
        }

        /// <summary>
        /// Set by the caller, not the database, since AutoIncrement is absent, unlike the keys of
        /// Timeliste, Timer and TimerEvent.
        /// </summary>
        [PrimaryKey]
        public int IdTid { get; set; }
        public int Ordrenummer { get; set; }
        public int IdAns { get; set; }
        public int IdLonn { get; set; }
        
        [MaxLength(255)]
        public string Dato { get; set; }
        
        /// <summary>
        /// Antall and AntallFaktura are separate doubles; nothing in this class keeps them equal or
        /// derives one from the other.
        /// </summary>
        public double Antall { get; set; }
        
        [MaxLength(20)]
        public string KB1 { get; set; }
        
        [MaxLength(20)]
        public string KB2 { get; set; }
        
        [MaxLength(20)]
        public string Fase { get; set; }
        
        public bool Locked { get; set; }
        
        [MaxLength(8192)]
        public string LokalID { get; set; }
        
        [MaxLength(255)]
        public string Info { get; set; }
        
        public double AntallFaktura { get; set; }
        
        [MaxLength(255)]
        public string TidFra { get; set; }
        
        [MaxLength(255)]
        public string TidTil { get; set; }
        public int BilagFinnes { get; set; }
        
        [MaxLength(255)]
        public string Formal { get; set; }
        
        [MaxLength(255)]
        public string BesokHvem { get; set; }
        
        [MaxLength(255)]
        public string AdresseFra { get; set; }
        public int AntallPass { get; set; }
        public int Tilhenger { get; set; }
        public int DaarligVei { get; set; }
        
        [MaxLength(1024)]
        public string KjorebokInfo { get; set; }
        
        [MaxLength(255)]
        public string AdresseTil { get; set; }
        public double Sats { get; set; }
        public int FR_SignedHours { get; set; }
        
        /// <summary>
        /// Still mapped to a column despite Obsolete; the attribute only warns code that touches
        /// the text directly instead of going through StartDateTime.
        /// </summary>
        [Obsolete("Use StartDateTime")]
        [MaxLength(255)]
        public string StartTid { get; set; }
        
        [Obsolete("Use StopDateTime")]
        [MaxLength(255)]
        public string SluttTid { get; set; }
        
        [Obsolete("Use RealStartDateTime")]
        [MaxLength(255)]
        public string ReellStartTid { get; set; }
        
        [Obsolete("Use RealStopDateTime")]
        [MaxLength(255)]
        public string ReellSluttTid { get; set; }
        
        public double StartKmStand { get; set; }
        public double SluttKmStand { get; set; }
        public int FR_Appointment { get; set; }
        
        [MaxLength(1024)]
        public string PassasjerNavnKm { get; set; }
        public double TilhengerKm { get; set; }
        
        [MaxLength(512)]
        public string TilhengerKommentar { get; set; }
        public double DaarligVeiKm { get; set; }
        public int InvoiceCostType { get; set; }
        public int FR_Installation { get; set; }
        public double Price { get; set; }
        /// <summary>
        /// By default sqlite-net stores an enum as its integer value, so renumbering members of
        /// EPriceOriginCostElement or ECostOriginCostElement would change how existing rows read
        /// back.
        /// </summary>
        public EPriceOriginCostElement PriceOrigin { get; set; }
        public double Cost { get; set; }
        public ECostOriginCostElement CostOrigin { get; set; }
        public int FR_IncomeCategory { get; set; }
        public double PriceBasis { get; set; }
        public double PriceDiscount { get; set; }
        #endregion
        #region Helpers
        /// <summary>
        /// Covers all nineteen string properties; numeric, boolean and enum fields keep their
        /// values, which are zero or false on a new object.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Dato == null)
            {
                Dato = string.Empty;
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

            if (LokalID == null)
            {
                LokalID = string.Empty;
            }

            if (Info == null)
            {
                Info = string.Empty;
            }

            if (TidFra == null)
            {
                TidFra = string.Empty;
            }

            if (TidTil == null)
            {
                TidTil = string.Empty;
            }

            if (Formal == null)
            {
                Formal = string.Empty;
            }

            if (BesokHvem == null)
            {
                BesokHvem = string.Empty;
            }

            if (AdresseFra == null)
            {
                AdresseFra = string.Empty;
            }

            if (KjorebokInfo == null)
            {
                KjorebokInfo = string.Empty;
            }

            if (AdresseTil == null)
            {
                AdresseTil = string.Empty;
            }

            // Defaulting the raw time text fixes what the wrappers see on a new object: they
            // convert an empty string, never null.
            if (StartTid == null)
            {
                StartTid = string.Empty;
            }

            if (SluttTid == null)
            {
                SluttTid = string.Empty;
            }

            if (ReellStartTid == null)
            {
                ReellStartTid = string.Empty;
            }

            if (ReellSluttTid == null)
            {
                ReellSluttTid = string.Empty;
            }

            if (PassasjerNavnKm == null)
            {
                PassasjerNavnKm = string.Empty;
            }

            if (TilhengerKommentar == null)
            {
                TilhengerKommentar = string.Empty;
            }
        }
        #endregion
    }
}
