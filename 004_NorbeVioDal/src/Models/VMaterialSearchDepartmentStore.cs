/*
 * Adds an integer MayBeUsedInQuotes and Varegruppe to the shared columns, read from
 * MaterialSearchDepartmentStoreView.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchDepartmentStoreView")]
    [SkipInit]
    public class VMaterialSearchDepartmentStore : VMaterialSearchBase
    {
        public int MayBeUsedInQuotes { get; set; }

        public string Varegruppe { get; set; }
    }
}
