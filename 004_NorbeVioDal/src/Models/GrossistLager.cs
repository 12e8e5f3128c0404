/*
 * Maps one row, keyed by IdGrossistLager and carrying an FR_Grossist integer beside its own key,
 * onto a SQLite table. The constructor replaces every null text property with an empty string. The
 * same public method can be called again at any later point, because it only touches values that
 * are still null.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class GrossistLager : ISetDefaultValuesWhenNull
    {
        public GrossistLager()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// The key is not auto-incremented, so it must be assigned before insert; zero is stored as
        /// an ordinary value, not taken as a request for a new key.
        /// </summary>
        [PrimaryKey] public int IdGrossistLager { get; set; }
        public int FR_Grossist { get; set; }
        public string IdBaksystem { get; set; }
        public string IdFraGrossist { get; set; }
        public string Navn { get; set; }
        public int LagerType { get; set; }
        public string Adresse1 { get; set; }
        public string Gatenummer { get; set; }
        public string Adresse2 { get; set; }
        public string PostNummer { get; set; }
        public string PostSted { get; set; }
        public string KundeNr { get; set; }

        #region Helpers
        /// <summary>
        /// Each check replaces only null, so existing text, even whitespace, is kept, and calling
        /// it twice has the same effect as calling it once; the int fields are left alone.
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

            if (PostNummer == null)
            {
                PostNummer = string.Empty;
            }

            if (PostSted == null)
            {
                PostSted = string.Empty;
            }

            if (KundeNr == null)
            {
                KundeNr = string.Empty;
            }
        }
        #endregion
    }
}
