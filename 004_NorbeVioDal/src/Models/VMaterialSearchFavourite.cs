/*
 * Reads MaterialSearchFavouriteView; here MayBeUsedInQuotes is a bool and CategoryBackofficeID an
 * int, unlike the store and price list views.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchFavouriteView")]
    [SkipInit]
    public class VMaterialSearchFavourite : VMaterialSearchBase
    {
        public bool MayBeUsedInQuotes { get; set; }

        public string Varegruppe { get; set; }

        public int CategoryBackofficeID { get; set; }
    }
}
