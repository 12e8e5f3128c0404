/*
 * Material search text with an optional supplier id, which stays null when not given, plus flags
 * for an exact item number match and for favourites.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class MaterialSearchParameters
    {
        public string SearchText { get; set; }
        public long? SupplierId { get; set; }

        public bool ExactItemNrMatch { get; set; }

        public bool SearchFavorites { get; set; }
    }
}
