/*
 * Three grouping levels, stored as 0 (Grouping1) to 2 (Grouping3).
 */
namespace NorbeVio.Dal.Interfaces
{
    public enum GroupingLevel
    {
        Grouping1 = 0,
        Grouping2 = 1,
        Grouping3 = 2,
    }
}
