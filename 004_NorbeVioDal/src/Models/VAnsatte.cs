/*
 * Reads employee rows from AnsatteView keyed by IdAns: contact text, department name and
 * FR_Avdeling, a set of boolean flags and OtherEmployeeSalaryCodes as a single string.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("AnsatteView")]
    [SkipInit]
    public class VAnsatte
    {
        /// <summary>
        /// PrimaryKey lets sqlite-net look up one row by IdAns through Get or Find.
        /// </summary>
        [PrimaryKey]
        public int IdAns { get; set; }

        public string Navn { get; set; }

        public string IdBaksystem { get; set; }

        public string Telefonnummer { get; set; }

        public string ePostAdresse { get; set; }

        public string AvdelingNavn { get; set; }

        public int FR_Avdeling { get; set; }

        public bool Saksbehandler { get; set; }

        public bool TidTillatt { get; set; }

        public bool TidTillattLisens { get; set; }

        public bool EgetLager { get; set; }

        public bool PhoneEdition { get; set; }

        public bool AlleAvdelinger { get; set; }

        public bool Lisens { get; set; }

        public string OtherEmployeeSalaryCodes { get; set; }
    }
}
