/*
 * Favorite item states start at 1, so the default value 0 has no name.
 */
namespace NorbeVio.Dal.Enums
{
    public enum FavoriteItemStatus
    {
        Active = 1,
        Deleted = 2
    }
}
