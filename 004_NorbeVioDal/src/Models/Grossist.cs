/*
 * Holds one row of a SQLite table keyed by ID_Grossist, exposed as public properties for the
 * mapping to read and write. The constructor runs the null-default pass, so a new instance starts
 * with empty strings in every text property and zero or false in the rest.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class Grossist : ISetDefaultValuesWhenNull
    {
        public Grossist()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Without AutoIncrement the caller must set this key before inserting, and a second row
        /// with the same value would break the primary key rule.
        /// </summary>
        [PrimaryKey] public int ID_Grossist { get; set; }
        public string Navn { get; set; }
        public string IdBaksystem { get; set; }
        public string Kategori { get; set; }
        public string OrgNummer { get; set; }
        public int Innstillinger { get; set; }
        public int AntallPoster { get; set; }
        public int VareNrType { get; set; }
        public string ePostAdresse { get; set; }
        public bool MayBeUsedInQuotes { get; set; }

        #region Helpers
        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null)
            {
                Navn = string.Empty;
            }

            if (IdBaksystem == null)
            {
                IdBaksystem = string.Empty;
            }

            if (Kategori == null)
            {
                Kategori = string.Empty;
            }

            if (OrgNummer == null)
            {
                OrgNummer = string.Empty;
            }

            if (ePostAdresse == null)
            {
                ePostAdresse = string.Empty;
            }
        }
        #endregion
    }
}
