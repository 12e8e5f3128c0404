/*
 * Holds one record keyed by IdBestilling, with a raw Bestilling byte array, a set of Lev* text
 * fields and several integer flags, for storage in SQLite. Two dates are kept as text columns and
 * exposed through DateTime? wrappers marked [Ignore], so only the text reaches the table and every
 * read or write of a wrapper converts through DateHelper. The constructor fills each null string
 * with empty text and the byte array with a zero-length array, so none of those members is null on
 * a new instance.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class SyncMottak : ISetDefaultValuesWhenNull
    {
        public SyncMottak()
        {
            SetDefaultValuesWhenNull();
        }

        #region Properties

        /// <summary>
        /// Not a column: the getter converts BestiltDato on each read, and the setter always
        /// overwrites BestiltDato, so assigning null stores whatever GetDbDateTimeString returns
        /// for null instead of keeping the old text.
        /// </summary>
        [IgnoreAttribute]
        public DateTime? RequestDate
        {
            get =>
                DateHelper.GetNullableDateTime(BestiltDato);
            set => BestiltDato = DateHelper.GetDbDateTimeString(value);
        }

        /// <summary>
        /// Works on LevDato exactly as RequestDate works on BestiltDato; the two wrappers share no
        /// state.
        /// </summary>
        [IgnoreAttribute]
        public DateTime? Date
        {
            get => DateHelper.GetNullableDateTime(LevDato);
            set => LevDato = DateHelper.GetDbDateTimeString(value);
        }

        [PrimaryKey] public int IdBestilling { get; set; }
        public int IdOrdre { get; set; }
        public int Saksbehandler { get; set; }
        public int Sendemetode { get; set; }

        /// <summary>
        /// Obsolete only warns direct callers; the property is still a mapped column, since only
        /// [Ignore] removes a property from the table.
        /// </summary>
        [Obsolete("Use RequestDate")]
        [MaxLength(255)]
        public string BestiltDato { get; set; }

        /// <summary>
        /// Stored as a blob; the zero-length default lets callers read Length without a null check.
        /// </summary>
        public byte[] Bestilling { get; set; }
        public int FR_Grossist { get; set; }

        [MaxLength(100)]
        public string Navn { get; set; }

        public int Sendt { get; set; }
        public MottattInfo AlleMottatt { get; set; }
        public int FraBehovMedOrdre { get; set; }

        /// <summary>
        /// MaxLength sets the length declared for each column when the table is created; the
        /// address-like Lev* fields get 8192 while LevMerkes gets 20.
        /// </summary>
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

        [MaxLength(20)]
        public string LevMerkes { get; set; }

        [MaxLength(50)]
        public string GrossistProsjekt { get; set; }

        [MaxLength(100)]
        public string Referanse { get; set; }

        [MaxLength(50)]
        public string UnikID { get; set; }

        [Obsolete("Use Date")]
        [MaxLength(255)]
        public string LevDato { get; set; }

        [MaxLength(25)]
        public string TransportMelding { get; set; }

        [MaxLength(8192)]
        public string LevAdr2 { get; set; }
        #endregion

        #region Helpers
        /// <summary>
        /// Covers every string property plus Bestilling; IdBestilling, the int fields and
        /// AlleMottatt are left as they are.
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

            // Bestilling is the only non-string member given a default, a new empty array rather
            // than null.
            if (Bestilling == null)
            {
                Bestilling = new byte[0];
            }
        }
        #endregion
    }
}
