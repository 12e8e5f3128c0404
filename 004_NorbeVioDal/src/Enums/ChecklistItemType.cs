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
        Bool = 8,
        CheckboxFromTo = 9,
        DATE = 10,
        DropdownFromTo = 11,
        Float = 12,
        Group = 13,
        Label = 14,
        ListSelection = 15,
        MULTILINE_TEXT = 16,
        MultiSelection3 = 17,
        MultiSelection4 = 18,
        NUMBER = 19,
        NumericSingleValue = 20,
        NumericValue = 21,
        RADIO_BUTTONS_OK_DESC = 22,
        RADIO_BUTTONS_YES_NO = 23,
        SWITCH = 24,
        SingleSelection = 25,
        String = 26,
        TEXT = 27,
        TimeValue = 28
    }
}
