using System.Collections.Generic;

namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// Values are explicit, which keeps stored and synced item types stable if the members are
    /// reordered.
    /// </summary>
    public enum ChecklistItemType
    {
        Header = 0,
        CarriedoutNotrelevant = 1,
        YesNoNotrelevant = 2,
        OkDiscrepancy = 3,
        Text = 4,
        List = 5,
        Numeric = 6,
        Date = 7,
    }
}
