/*
 * Reads description entries from DescriptionListView keyed by IdBeskr, exposing the Dato text
 * together with a DateTime converted from it.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("DescriptionListView")]
    [SkipInit]
    public class VDescriptionList
    {
        [PrimaryKey]
        public int IdBeskr { get; set; }

        public int OrdreNummer { get; set; }

        public string Dato { get; set; }

        /// <summary>
        /// Ignore keeps DatoDate out of the column mapping; it converts Dato through DateHelper
        /// again on every read, not once.
        /// </summary>
        [Ignore]
        public DateTime DatoDate => DateHelper.ConvertToSqlDate(Dato);

        public string Tekst { get; set; }

        public int Intern { get; set; }

        public int FR_Ansatt { get; set; }

        public int FR_QuoteOrder { get; set; }
    }
}
