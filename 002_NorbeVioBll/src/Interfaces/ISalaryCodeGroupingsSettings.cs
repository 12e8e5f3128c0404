/*
 * Holds one readable and writable GroupingRule for each of three salary code groupings.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISalaryCodeGroupingsSettings
    {
        GroupingRule Grouping1Rule { get; set; }
        GroupingRule Grouping2Rule { get; set; }
        GroupingRule Grouping3Rule { get; set; }
    }
}
