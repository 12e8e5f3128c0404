/*
 * Carries the grouping setup for a form: enabled and required flags, value lists, defaults and
 * labels for three levels, along with product flags, last-used values and mode flags. Further
 * properties are derived from the enabled levels and the defaults.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingsSettingsModel
    {
        public bool Grouping1Required { get; set; }

        public bool Grouping2Required { get; set; }

        public bool Grouping3Required { get; set; }

        public bool UseNumericOnly { get; set; }

        public bool Level1Enabled { get; set; }

        public bool Level2Enabled { get; set; }

        public bool Level3Enabled { get; set; }

        public List<GroupingValueModel> PossibleValuesListLevel1 { get; set; }

        public List<GroupingValueModel> PossibleValuesListLevel2 { get; set; }

        public List<GroupingValueModel> PossibleValuesListLevel3 { get; set; }

        public string Level1DefaultValue { get; set; }

        public string Level2DefaultValue { get; set; }

        public string Level3DefaultValue { get; set; }

        public LastUsedGroupingValuesForOrder LastUsedGroupingValues { get; set; }

        public string LabelHeader { get; set; }

        public string LabelLevel1 { get; set; }

        public string LabelLevel2 { get; set; }

        public string LabelLevel3 { get; set; }

        public bool SettingIsBSUniMicro { get; set; }

        public bool SettingIsBSUniMicroDemo { get; set; }

        public bool SettingIsBSEMData { get; set; }

        public bool SettingIsBSEMDataDemo { get; set; }

        public bool SettingKBBrukDefault { get; set; }

        /// <summary>
        /// True when exactly one level is enabled: flags true, false, false give true, while true,
        /// true, false or all false give false.
        /// </summary>
        public bool IsOnlyOneGroupEnabled =>
            ((Level1Enabled && !Level2Enabled && !Level3Enabled)
             || (!Level1Enabled && Level2Enabled && !Level3Enabled)
                || (!Level1Enabled && !Level2Enabled && Level3Enabled));

        public bool IsGroupingsEnabled => Level1Enabled || Level2Enabled || Level3Enabled;

        public bool ForceDisableGroupings { get; set; }

        /// <summary>
        /// True when any level has a non-null, non-empty default.
        /// </summary>
        public bool IsDefaultValueExists =>
            !string.IsNullOrEmpty(Level1DefaultValue) || !string.IsNullOrEmpty(Level2DefaultValue) || !string.IsNullOrEmpty(Level3DefaultValue);

        public bool IsAddMode { get; set; }

        /// <summary>
        /// Compares only the three required and three enabled flags, ignoring lists, defaults,
        /// labels and modes; a null argument gives false. It overloads rather than overrides
        /// object.Equals, so calls through object and default comparers do not reach it.
        /// </summary>
        public bool Equals(GroupingsSettingsModel obj)
        {
            return obj != null &&
                   Grouping1Required == obj.Grouping1Required &&
                   Grouping2Required == obj.Grouping2Required &&
                   Grouping3Required == obj.Grouping3Required &&
                   Level1Enabled == obj.Level1Enabled &&
                   Level2Enabled == obj.Level2Enabled &&
                   Level3Enabled == obj.Level3Enabled;
        }
    }
}
