/*
 * Six order list filters, numbered 0 to 5.
 */
namespace NorbeVio.Bll.Enums
{
    public enum OrdersListFilterType
    {
        Regular,
        Internal,
        Free,
        Favourites,
        All,
        JobesIPlanen
    }

}
