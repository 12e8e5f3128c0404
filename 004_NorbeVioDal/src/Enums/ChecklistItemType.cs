/*
 * Checklist item kinds are stored as the numbers 0 to 7 and 14. Most stored values have several
 * names.
 */
using System.Collections.Generic;

namespace NorbeVio.Dal.Enums
{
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
        // Other names the code gives these types.
        Group = Header,
        SingleSelection = CarriedoutNotrelevant,
        SWITCH = CarriedoutNotrelevant,
        CheckboxFromTo = CarriedoutNotrelevant,
        MultiSelection3 = YesNoNotrelevant,
        RADIO_BUTTONS_YES_NO = YesNoNotrelevant,
        /// <summary>
        /// NumericSingleValue equals 2, not Numeric's 6, so a test for Numeric does not match it.
        /// </summary>
        NumericSingleValue = YesNoNotrelevant,
        MultiSelection4 = OkDiscrepancy,
        RADIO_BUTTONS_OK_DESC = OkDiscrepancy,
        DropdownFromTo = OkDiscrepancy,
        TEXT = Text,
        MULTILINE_TEXT = Text,
        ListSelection = List,
        NumericValue = Numeric,
        NUMBER = Numeric,
        TimeValue = Date,
        DATE = Date,
        // Service task and template kind no template of this app stores.
        Label = 14,
    }
}
