/*
 * Hours-and-costs list filter; Order is 0 and Quote is 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum HoursAndCostsListFilterType
    {
        Order = 0,
        Quote = 1
    }
}
