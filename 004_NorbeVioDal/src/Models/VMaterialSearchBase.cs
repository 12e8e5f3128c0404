/*
 * Declares the columns shared by the material search views derived from it, so each subclass adds
 * only its view name and extra columns; it is abstract, so it is never read directly.
 */
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public abstract class VMaterialSearchBase
    {
        public string Beskrivelse { get; set; }

        public string VareNummer { get; set; }

        public string VareNummer2 { get; set; }

        public string Enhet { get; set; }

        public double Pris { get; set; }

        public bool Favoritt { get; set; }

        public int FR_Grossist { get; set; }

        public string GrossistID { get; set; }

        public string Navn { get; set; }

        public string CategoryName { get; set; }

        public string SortVareNummer { get; set; }

        public string SortDescription { get; set; }

        /// <summary>
        /// BestillingsEnhet, KostPris and MVASats are doubles like Pris, so price arithmetic on
        /// these rows is done in floating point.
        /// </summary>
        public double BestillingsEnhet { get; set; }

        public double KostPris { get; set; }

        public double MVASats { get; set; }

        public string URL { get; set; }

        public string Location1 { get; set; }

        public string Location2 { get; set; }

        public string Location3 { get; set; }
    }
}
