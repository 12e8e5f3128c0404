/*
 * Grouping slots: None is -1, so Grouping1 through Grouping3 are 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum QuoteOrderGrouping
    {
        None = -1,
        Grouping1,
        Grouping2,
        Grouping3
    }
}
