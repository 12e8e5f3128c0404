using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class SluttkontrollType : ISetDefaultValuesWhenNull
    {
        public SluttkontrollType()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null)
            {
                Navn = string.Empty;
            }

            if (Beskrivelse == null)
            {
                Beskrivelse = string.Empty;
            }

            if (SignaturTekstBruker == null)
            {
                SignaturTekstBruker = string.Empty;
            }

            if (SignaturTekstKunde == null)
            {
                SignaturTekstKunde = string.Empty;
            }

            if (Versjon == null)
            {
                Versjon = string.Empty;
            }

            if (CopyRight == null)
            {
                CopyRight = string.Empty;
            }

            if (Kategori == null)
            {
                Kategori = string.Empty;
            }

            if (Bunntekst == null)
            {
                Bunntekst = string.Empty;
            }

            if (SjekklisteGUID == null)
            {
                SjekklisteGUID = string.Empty;
            }

            if (IdBaksystem == null)
            {
                IdBaksystem = string.Empty;
            }
        }

        /// <summary>
        /// The key is not generated, so ID_SluttkontrollType must be set by the caller before
        /// insert.
        /// </summary>
        [PrimaryKey]
        public int ID_SluttkontrollType
        {
            get;
            set;
        }

        /// <summary>
        /// None of these strings has MaxLength, so their column declarations come from sqlite-net's
        /// defaults rather than a declared width.
        /// </summary>
        public string Navn
        {
            get;
            set;
        }

        public int FR_Dokumenttype
        {
            get;
            set;
        }

        public string Beskrivelse
        {
            get;
            set;
        }

        public string SignaturTekstBruker
        {
            get;
            set;
        }

        public string SignaturTekstKunde
        {
            get;
            set;
        }

        public string Versjon
        {
            get;
            set;
        }

        public string CopyRight
        {
            get;
            set;
        }

        public string Kategori
        {
            get;
            set;
        }

        public string Bunntekst
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text, not as a Guid. After construction it is an empty string, which Guid.Parse
        /// rejects, so callers that parse it must handle the empty case.
        /// </summary>
        public string SjekklisteGUID
        {
            get;
            set;
        }

        public string IdBaksystem
        {
            get;
            set;
        }

        /// <summary>
        /// A bool that defaults to false, so a newly built instance is not marked inactive until
        /// this is set.
        /// </summary>
        public bool InactiveChecklist
        {
            get;
            set;
        }
    }
}
