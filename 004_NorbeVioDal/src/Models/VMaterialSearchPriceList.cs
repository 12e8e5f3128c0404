/*
 * Reads MaterialSearchPriceListView, adding an integer MayBeUsedInQuotes, Varegruppe and a string
 * CategoryBackofficeID, plus VareNummerUpper and VareNummer2Upper.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchPriceListView")]
    [SkipInit]
    public class VMaterialSearchPriceList : VMaterialSearchBase
    {
        public int MayBeUsedInQuotes { get; set; }

        public string Varegruppe { get; set; }

        public string CategoryBackofficeID { get; set; }

        // Fields for upper comparison in queries
        public string VareNummerUpper { get; set; }

        public string VareNummer2Upper { get; set; }
    }
}
