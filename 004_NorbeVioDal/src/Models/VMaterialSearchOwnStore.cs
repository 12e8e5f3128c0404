/*
 * Reads MaterialSearchOwnStoreView, adding Beholdning as a double, the Lagerstyres flag, an
 * integer MayBeUsedInQuotes and a string CategoryBackofficeID.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchOwnStoreView")]
    [SkipInit]
    public class VMaterialSearchOwnStore : VMaterialSearchBase
    {
        public double Beholdning { get; set; }

        public bool Lagerstyres { get; set; }

        public int MayBeUsedInQuotes { get; set; }

        public string Varegruppe { get; set; }

        public string CategoryBackofficeID { get; set; }
    }
}
