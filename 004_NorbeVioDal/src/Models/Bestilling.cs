/*
 * Maps one order row to a SQLite table through sqlite-net attributes, and every string column is
 * set to an empty string when an instance is built. The constructor runs SetDefaultValuesWhenNull,
 * so new objects never start with null text. Two ignored properties, Date and RequestDate, give
 * DateTime views over the text columns LevDato and BestilltDato. They convert on each get and set,
 * so no separate copy of the date is kept.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using Enums;

    using Dal.Interfaces.Base;

    using SQLite;

    public class Bestilling : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public Bestilling()
        {
            SetDefaultValuesWhenNull();
        }
        #endregion

        /// <summary>
        /// Replaces null with an empty string in each of the fourteen string properties and leaves
        /// non-null values as they are. Because ISetDefaultValuesWhenNull makes it public, it can
        /// be called again after properties have been set back to null.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null) Navn = string.Empty;
            if (BestilltDato == null) BestilltDato = string.Empty;
            if (LevGrossist == null) LevGrossist = string.Empty;
            if (LevNavn == null) LevNavn = string.Empty;
            if (LevAdr1 == null) LevAdr1 = string.Empty;
            if (LevPostNr == null) LevPostNr = string.Empty;
            if (LevPostSted == null) LevPostSted = string.Empty;
            if (LevMerkes == null) LevMerkes = string.Empty;
            if (GrossistProsjekt == null) GrossistProsjekt = string.Empty;
            if (Referanse == null) Referanse = string.Empty;
            if (UnikID == null) UnikID = string.Empty;
            if (LevDato == null) LevDato = string.Empty;
            if (TransportMelding == null) TransportMelding = string.Empty;
            if (LevAdr2 == null) LevAdr2 = string.Empty;
        }

        /// <summary>
        /// The key has no AutoIncrement, so the caller must supply IdBestilling. Inserting a second
        /// row with the same value breaks the primary-key constraint.
        /// </summary>
        [PrimaryKey]
        public Int32 IdBestilling { get; set; }
        public String Navn { get; set; }
        public Int32 IdOrdre { get; set; }
        public Int32 Saksbehandler { get; set; }
        public Int32 Sendt { get; set; }
        public Int32 SendeMetode { get; set; }
        public MottattInfo AlleMottatt { get; set; }
        [MaxLength(255)]
        public String BestilltDato { get; set; }
        public Int32 FraBehovMedOrdre { get; set; }
        [MaxLength(8192)]
        public String LevGrossist { get; set; }
        [MaxLength(8192)]
        public String LevNavn { get; set; }
        [MaxLength(8192)]
        public String LevAdr1 { get; set; }
        [MaxLength(8192)]
        public String LevPostNr { get; set; }
        [MaxLength(8192)]
        public String LevPostSted { get; set; }
        [MaxLength(8192)]
        public String LevMerkes { get; set; }
        [MaxLength(8192)]
        public String GrossistProsjekt { get; set; }
        [MaxLength(30)]
        public String Referanse { get; set; }
        public String UnikID { get; set; }
        [Obsolete("Use Date")]
        [MaxLength(255)]
        public String LevDato { get; set; }
        public Int32 PakkseddelMottatt { get; set; }
        [MaxLength(255)]
        public String TransportMelding { get; set; }
        public String LevAdr2 { get; set; }

        #region Extended fields

        /// <summary>
        /// Not stored as a column. A read parses LevDato with DateHelper.GetDateTime, and a write
        /// replaces LevDato with the value's GetDbDateTimeString text, so changing LevDato directly
        /// also changes Date.
        /// </summary>
        [Ignore]
        public DateTime Date
        {
            get
            {
                return DateHelper.GetDateTime(LevDato);
            }
            set
            {
                LevDato = value.GetDbDateTimeString();
            }
        }

        [Ignore]
        public DateTime RequestDate
        {
            get
            {
                return DateHelper.GetDateTime(BestilltDato);
            }
            set
            {
                BestilltDato = value.GetDbDateTimeString();
            }
        }

        #endregion
    }
}
