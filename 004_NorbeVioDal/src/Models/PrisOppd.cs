/*
 * Holds one price row for a Varenummer as plain text, double and int values, and carries no
 * database mapping attributes of its own. The constructor runs SetDefaultValuesWhenNull, so a
 * fresh instance never exposes a null string: all nine string properties start as empty strings,
 * while the numeric ones keep their zero defaults. The method is public, so it can be run again
 * after a setter or an object initializer has put null back into a string.
 */
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    public class PrisOppd : ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// The auto-properties have no initializers, so every string is null when this body starts;
        /// without this call they would stay null.
        /// </summary>
        public PrisOppd()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Replaces only null strings. A string that already holds text, even a single space, is
        /// left alone, and no numeric property is touched. Example: a null Varenummer becomes
        /// empty, and a Pris of 0 stays 0.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Varenummer == null)
            {
                Varenummer = string.Empty;
            }

            if (Beskrivelse == null)
            {
                Beskrivelse = string.Empty;
            }

            if (Enhet == null)
            {
                Enhet = string.Empty;
            }

            if (VareNummer2 == null)
            {
                VareNummer2 = string.Empty;
            }

            if (Varegruppe == null)
            {
                Varegruppe = string.Empty;
            }

            if (URL == null)
            {
                URL = string.Empty;
            }

            if (Location1 == null)
            {
                Location1 = string.Empty;
            }

            if (Location2 == null)
            {
                Location2 = string.Empty;
            }

            if (Location3 == null)
            {
                Location3 = string.Empty;
            }
        }

        public string Varenummer
        {
            get;
            set;
        }

        public string Beskrivelse
        {
            get;
            set;
        }

        public string Enhet
        {
            get;
            set;
        }

        /// <summary>
        /// Pris, MVASats, BestillingsEnhet and Kostpris are doubles, so amounts carry binary
        /// floating-point rounding.
        /// </summary>
        public double Pris
        {
            get;
            set;
        }

        public double MVASats
        {
            get;
            set;
        }

        public int FR_Grossist
        {
            get;
            set;
        }

        public double BestillingsEnhet
        {
            get;
            set;
        }

        public int NES
        {
            get;
            set;
        }

        public string VareNummer2
        {
            get;
            set;
        }

        public string Varegruppe
        {
            get;
            set;
        }

        public double Kostpris
        {
            get;
            set;
        }

        public string URL
        {
            get;
            set;
        }

        public string Location1
        {
            get;
            set;
        }

        public string Location2
        {
            get;
            set;
        }

        public string Location3
        {
            get;
            set;
        }
    }
}
