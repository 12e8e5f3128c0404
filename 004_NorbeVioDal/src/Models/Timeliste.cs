/*
 * Models one row keyed by an auto-incremented ID_Timeliste, carrying much the same hours, mileage,
 * price and cost fields as TidAnnet plus customer text, KB1/KB2/Fase descriptions, a Signable
 * value and rejection fields. Dates and times are text columns; three [Ignore] wrappers convert
 * Dato, StartTid and SluttTid through the ConvertToSqlDate pair on every access, while
 * ReellStartTid and ReellSluttTid have no wrapper and are handled only as raw text. None of the
 * text columns is marked Obsolete here, so direct use raises no warning. The constructor sets all
 * twenty-six string properties to empty.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class Timeliste : ISetDefaultValuesWhenNull
    {
        public Timeliste()
        {
            SetDefaultValuesWhenNull();
        }
        #region Properties
        /// <summary>
        /// StartTid can also be written directly here without a warning; such writes bypass
        /// ConvertToSqlDateText, so their format is up to the writer and this getter simply
        /// converts whatever text is there.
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
        /// Wraps Dato only; TidFra and TidTil are independent text columns that no wrapper touches.
        /// </summary>
        [IgnoreAttribute]
        public DateTime DatoDate
        {
            get => DateHelper.ConvertToSqlDate(Dato);
            set => Dato = DateHelper.ConvertToSqlDateText(value);
        }

        /// <summary>
        /// IdOrdre is an int while Ordrenummer below is text of at most 20 characters; they are
        /// separate columns and neither is derived from the other here.
        /// </summary>
        public int IdOrdre { get; set; }
        
        [MaxLength(255)]
        public string Dato { get; set; }
        
        public int IdAns { get; set; }
        public double Antall { get; set; }
        
        [MaxLength(8192)]
        public string LokalId { get; set; }
        
        public int IdLonn { get; set; }
        
        [MaxLength(40)]
        public string KundeNavn { get; set; }
        
        [MaxLength(255)]
        public string Info { get; set; }
        
        /// <summary>
        /// Text here, whereas TidAnnet stores a property of the same name as an int, so copying
        /// between the two types needs an explicit conversion.
        /// </summary>
        [MaxLength(20)]
        public string Ordrenummer { get; set; }
        
        [MaxLength(1024)]
        public string Arbeidssted { get; set; }
        
        [MaxLength(255)]
        public string TidFra { get; set; }
        
        [MaxLength(255)]
        public string TidTil { get; set; }
        public double AntallFaktura { get; set; }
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
        public int Signable { get; set; }
        
        [MaxLength(255)]
        public string StartTid { get; set; }
        
        [MaxLength(255)]
        public string SluttTid { get; set; }
        
        /// <summary>
        /// Unwrapped raw text; TidAnnet converts its columns of the same name through
        /// GetNullableDateTime and GetDbDateTimeString.
        /// </summary>
        [MaxLength(255)]
        public string ReellStartTid { get; set; }
        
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
        
        [MaxLength(20)]
        public string KB1 { get; set; }
        
        [MaxLength(20)]
        public string KB2 { get; set; }
        
        [MaxLength(20)]
        public string Fase { get; set; }
        
        [MaxLength(100)]
        public string KB1Beskrivelse { get; set; }
        
        [MaxLength(100)]
        public string KB2Beskrivelse { get; set; }
        
        [MaxLength(100)]
        public string FaseBeskrivelse { get; set; }
        public double Price { get; set; }
        public EPriceOriginCostElement PriceOrigin { get; set; }
        public double Cost { get; set; }
        public ECostOriginCostElement CostOrigin { get; set; }
        public int FR_IncomeCategory { get; set; }
        public double PriceBasis { get; set; }
        public double PriceDiscount { get; set; }
        /// <summary>
        /// FR_RejectedBy and RejectReason are set independently; a new object starts with zero and
        /// empty text.
        /// </summary>
        public int FR_RejectedBy { get; set; }
        
        [MaxLength(8192)]
        public string RejectReason { get; set; }
        #endregion

        #region Database ID parameters
        /// <summary>
        /// With AutoIncrement, leaving this at zero on insert lets the database assign the key, and
        /// sqlite-net writes the new value back into this property.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID_Timeliste { get; set; }
        #endregion

        #region Helpers
        /// <summary>
        /// Also clears null descriptions and RejectReason; key, numeric and enum fields are
        /// untouched.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Dato == null)
            {
                Dato = string.Empty;
            }

            if (LokalId == null)
            {
                LokalId = string.Empty;
            }

            if (KundeNavn == null)
            {
                KundeNavn = string.Empty;
            }

            if (Info == null)
            {
                Info = string.Empty;
            }

            if (Ordrenummer == null)
            {
                Ordrenummer = string.Empty;
            }

            if (Arbeidssted == null)
            {
                Arbeidssted = string.Empty;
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

            // After this runs, the wrappers on a new object convert empty text, never null.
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

            if (KB1Beskrivelse == null)
            {
                KB1Beskrivelse = string.Empty;
            }

            if (KB2Beskrivelse == null)
            {
                KB2Beskrivelse = string.Empty;
            }

            if (FaseBeskrivelse == null)
            {
                FaseBeskrivelse = string.Empty;
            }

            if (RejectReason == null)
            {
                RejectReason = string.Empty;
            }
        }
        #endregion
    }
}
