/*
 * Maps one row, keyed by IdGrossistProsjekt and carrying an FR_Grossist integer and a Hovedavtale
 * integer, onto a SQLite table. The constructor turns each null text property into an empty
 * string, so a fresh instance can be saved or compared without null checks on its strings.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class GrossistProsjekt : ISetDefaultValuesWhenNull
    {
        public GrossistProsjekt()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Not auto-incremented: the caller supplies the key, and inserting two objects with the
        /// same value breaks the primary key rule.
        /// </summary>
        [PrimaryKey] public int IdGrossistProsjekt { get; set; }
        public int FR_Grossist { get; set; }
        public string IdBaksystem { get; set; }
        public string IdFraGrossist { get; set; }
        public string Navn { get; set; }
        public int Hovedavtale { get; set; }
        public string KundeNr { get; set; }
        public string Adresse1 { get; set; }
        public string Gatenummer { get; set; }
        public string Adresse2 { get; set; }
        /// <summary>
        /// Spelled Postnummer here but PostNummer in GrossistLager, so code that copies address
        /// fields between the two types has to map this name by hand.
        /// </summary>
        public string Postnummer { get; set; }
        public string PostSted { get; set; }

        #region Helpers
        /// <summary>
        /// Covers all nine string properties; the key, FR_Grossist and Hovedavtale keep their
        /// current values, which on a new object are zero.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (IdBaksystem == null)
            {
                IdBaksystem = string.Empty;
            }

            if (IdFraGrossist == null)
            {
                IdFraGrossist = string.Empty;
            }

            if (Navn == null)
            {
                Navn = string.Empty;
            }

            if (KundeNr == null)
            {
                KundeNr = string.Empty;
            }

            if (Adresse1 == null)
            {
                Adresse1 = string.Empty;
            }

            if (Gatenummer == null)
            {
                Gatenummer = string.Empty;
            }

            if (Adresse2 == null)
            {
                Adresse2 = string.Empty;
            }

            if (Postnummer == null)
            {
                Postnummer = string.Empty;
            }

            if (PostSted == null)
            {
                PostSted = string.Empty;
            }
        }
        #endregion
    }
}
