/*
 * Groups fourteen string properties with one integer, FR_Avdeling, and declares no table name or
 * key, unlike most of the view models around it.
 */
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class Terminologi
    {
        /// <summary>
        /// Each instance carries the terms for a single FR_Avdeling value, the same column that
        /// VAnsatte exposes.
        /// </summary>
        public int FR_Avdeling { get; set; }

        public string KBHeading { get; set; }

        public string KB1 { get; set; }

        public string KB2 { get; set; }

        public string KB3 { get; set; }

        public string Rekvisisjon { get; set; }

        public string Varenummer2 { get; set; }

        public string Varegruppe { get; set; }

        public string Saksbehandler { get; set; }

        public string Avdeling { get; set; }

        public string Hovedansvarlig { get; set; }

        public string Hovedordre { get; set; }

        public string Kunderef { get; set; }

        public string Customer2 { get; set; }

        public string OrderName { get; set; }
    }
}
