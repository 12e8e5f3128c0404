/*
 * SyncBestilling is a table row mapped through the SQLite attributes. The constructor replaces
 * every null string with an empty string and the Bestilling blob with an empty array. The two
 * dates are stored as strings in BestiltDato and LevDato, which are marked obsolete. They are read
 * and written through the [Ignore] properties RequestDate and Date, which convert with DateHelper,
 * so the strings stay the stored form and the properties are the typed view.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class SyncBestilling : ISetDefaultValuesWhenNull
    {
        #region ISetDefaultValuesWhenNull

        public SyncBestilling()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Covers each of the fourteen string properties and the one byte array. Only null values
        /// are replaced, so existing values, even empty ones, are kept.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (BestiltDato == null)
            {
                BestiltDato = string.Empty;
            }

            if (Navn == null)
            {
                Navn = string.Empty;
            }

            if (LevGrossist == null)
            {
                LevGrossist = string.Empty;
            }

            if (LevNavn == null)
            {
                LevNavn = string.Empty;
            }

            if (LevAdr1 == null)
            {
                LevAdr1 = string.Empty;
            }

            if (LevPostNr == null)
            {
                LevPostNr = string.Empty;
            }

            if (LevPostSted == null)
            {
                LevPostSted = string.Empty;
            }

            if (LevMerkes == null)
            {
                LevMerkes = string.Empty;
            }

            if (GrossistProsjekt == null)
            {
                GrossistProsjekt = string.Empty;
            }

            if (Referanse == null)
            {
                Referanse = string.Empty;
            }

            if (UnikID == null)
            {
                UnikID = string.Empty;
            }

            if (LevDato == null)
            {
                LevDato = string.Empty;
            }

            if (TransportMelding == null)
            {
                TransportMelding = string.Empty;
            }

            if (LevAdr2 == null)
            {
                LevAdr2 = string.Empty;
            }

            if (Bestilling == null)
            {
                Bestilling = new byte[] {};
            }
        }

        #endregion

        #region Non-Standard Accessors

        /// <summary>
        /// [Ignore] keeps this property out of the table; the stored value is the BestiltDato
        /// string. Reads parse that string with DateHelper, and writes replace it with the string
        /// DateHelper builds.
        /// </summary>
        [Ignore]
        public DateTime? RequestDate
        {
            get { return DateHelper.GetNullableDateTime(BestiltDato); }
            set { BestiltDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// The typed view of the LevDato string, converted with DateHelper in the same way as
        /// RequestDate.
        /// </summary>
        [Ignore]
        public DateTime? Date
        {
            get { return DateHelper.GetNullableDateTime(LevDato); }
            set { LevDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        #endregion
		/// <summary>
		/// Primary key with no AutoIncrement attribute, so each row carries the ID the caller
		/// assigned before the insert.
		/// </summary>
		[PrimaryKey]
		public int IdBestilling { get; set; }
		public int IdOrdre { get; set; }
		public int Saksbehandler { get; set; }
		public int Sendemetode { get; set; }
		// This field is abandoned, use RequestDate instead.
		[Obsolete("Use RequestDate")]
		[MaxLength(255)]
		public string BestiltDato { get; set; }
		/// <summary>
		/// Blob column that defaults to a zero-length array when null.
		/// </summary>
		public byte[] Bestilling { get; set; }
		public int FR_Grossist { get; set; }
		[MaxLength(100)]
		public string Navn { get; set; }
		public int Sendt { get; set; }
		public int AlleMottatt { get; set; }
		public int FraBehovMedOrdre { get; set; }
		[MaxLength(8192)]
		public string LevGrossist { get; set; }
		[MaxLength(8192)]
		public string LevNavn { get; set; }
		[MaxLength(8192)]
		public string LevAdr1 { get; set; }
		[MaxLength(8192)]
		public string LevPostNr { get; set; }
		[MaxLength(8192)]
		public string LevPostSted { get; set; }
		[MaxLength(8192)]
		public string LevMerkes { get; set; }
		// prosjekt
		[MaxLength(8192)]
		public string GrossistProsjekt { get; set; }
		/// <summary>
		/// The shortest text limit in this row, 30 characters. UnikID below allows 50.
		/// </summary>
		[MaxLength(30)]
		public string Referanse { get; set; }
		[MaxLength(50)]
		public string UnikID { get; set; }
		// This field is abandoned, use Date instead.
		[Obsolete("Use Date")]
		[MaxLength(255)]
		public string LevDato { get; set; }
		// transport Melding
		[MaxLength(255)]
		public string TransportMelding { get; set; }
		// LevAdr2
		[MaxLength(8192)]
		public string LevAdr2 { get; set; }
    }
}
