/*
 * Maps a row with IdBestilling, LinjeNummer, FR_Grossist and ItemAlreadyOnOrder ints, text fields
 * such as VareNummer and Beskrivelse, and double amounts and quantities. The constructor replaces
 * each null string with an empty one, and the numbers stay 0.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// No property is marked as a key, so this class declares no uniqueness. Any rule that two rows
    /// must differ has to be kept by callers.
    /// </summary>
    public class SyncBestillingVare : ISetDefaultValuesWhenNull
    {
        public SyncBestillingVare()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (VareNummer == null)
            {
                VareNummer = string.Empty;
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

            if (VareGruppe == null)
            {
                VareGruppe = string.Empty;
            }

            if (URL == null)
            {
                URL = string.Empty;
            }

            if (OriginalVareNummer == null)
            {
                OriginalVareNummer = string.Empty;
            }
        }

        public int IdBestilling
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string VareNummer
        {
            get;
            set;
        }

        public int FR_Grossist
        {
            get;
            set;
        }

        [MaxLength(110)]
        public string Beskrivelse
        {
            get;
            set;
        }

        /// <summary>
        /// Enhet is declared 4 characters wide and Beskrivelse 110. SQLite stores longer text
        /// anyway, so a limit must be checked before saving if it matters.
        /// </summary>
        [MaxLength(4)]
        public string Enhet
        {
            get;
            set;
        }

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

        /// <summary>
        /// Antall, AntallBruk, RestAntall, AntallPakkseddel and BestillingsEnhet are separate
        /// doubles, and none is derived from another here. For example, RestAntall is not
        /// recomputed when Antall changes.
        /// </summary>
        public double Antall
        {
            get;
            set;
        }

        public int Mottatt
        {
            get;
            set;
        }

        public double AntallBruk
        {
            get;
            set;
        }

        public int Lagersted
        {
            get;
            set;
        }

        public double RestAntall
        {
            get;
            set;
        }

        public double BestillingsEnhet
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string VareNummer2
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string VareGruppe
        {
            get;
            set;
        }

        public double KostPris
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string URL
        {
            get;
            set;
        }

        public int LinjeNummer
        {
            get;
            set;
        }

        public double AntallPakkseddel
        {
            get;
            set;
        }

        /// <summary>
        /// OriginalVareNummer is declared 50 wide while VareNummer is 255, so copying a long
        /// VareNummer into it exceeds its declared width.
        /// </summary>
        [MaxLength(50)]
        public string OriginalVareNummer
        {
            get;
            set;
        }

        public int ItemAlreadyOnOrder
        {
            get;
            set;
        }
    }
}
