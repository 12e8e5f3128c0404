/*
 * Material search filter: All, Favourites or MostUsed, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialSearchFavouriteType
    {
        All,
        Favourites,
        MostUsed
    }
}
