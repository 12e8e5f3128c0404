/*
 * Sort direction; asc, Asc and Desc alias the two primary values.
 */
namespace NorbeVio.Bll.Enums
{
    public enum SortingOrder
    {
        Ascending,
        Descending,
        asc = Ascending,
        Asc = Ascending,
        Desc = Descending
    }
}
