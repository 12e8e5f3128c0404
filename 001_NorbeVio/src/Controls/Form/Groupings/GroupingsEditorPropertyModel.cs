/*
 * Holds the three grouping level values being edited, fills them from last-used or configured
 * default values, and can save them per order into shared preferences. SetDefaultValue reads
 * GroupingsSettings directly, so that property must be set before it is called.
 */
using NorbeVio.Bll.SharedPreferences;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingsEditorPropertyModel
    {
        private GroupingsSettingsModel _groupingsSettings;

        public GroupingsSettingsModel GroupingsSettings
        {
            get => _groupingsSettings;
            set
            {
                if (!Equals(_groupingsSettings, value))
                {
                    _groupingsSettings = value;
                }
            }
        }

        public string Level1Value { get; set; }

        public string Level2Value { get; set; }

        public string Level3Value { get; set; }

        public bool DefaultValueApplied { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the same GroupingsSettings instance, so Equals' reference
        /// comparison still holds between the original and the clone.
        /// </summary>
        public GroupingsEditorPropertyModel Clone()
        {
            return (GroupingsEditorPropertyModel)MemberwiseClone();
        }

        public void SetDefaultValue(bool automaticallyFilled)
        {
            // When automaticallyFilled is true and last-used values exist, each level takes the
            // stored grouping; otherwise it takes the level default, so passing false always
            // yields the defaults.
            Level1Value = automaticallyFilled && GroupingsSettings.LastUsedGroupingValues != null ? GroupingsSettings.LastUsedGroupingValues.Grouping1 : GroupingsSettings.Level1DefaultValue;
            Level2Value = automaticallyFilled && GroupingsSettings.LastUsedGroupingValues != null ? GroupingsSettings.LastUsedGroupingValues.Grouping2 : GroupingsSettings.Level2DefaultValue;
            Level3Value = automaticallyFilled && GroupingsSettings.LastUsedGroupingValues != null ? GroupingsSettings.LastUsedGroupingValues.Grouping3 : GroupingsSettings.Level3DefaultValue;
            DefaultValueApplied = true;
        }

        public bool Equals(GroupingsEditorPropertyModel obj)
        {
            return obj != null &&
                AreEqual(Level1Value, obj.Level1Value) &&
                AreEqual(Level2Value, obj.Level2Value) &&
                AreEqual(Level3Value, obj.Level3Value) &&
                ReferenceEquals(GroupingsSettings, obj.GroupingsSettings);
        }

        private static bool AreEqual(string a, string b)
        {
            // Null and empty count as equal: AreEqual(null, "") is true, while AreEqual("a", null)
            // is false.
            return !string.IsNullOrEmpty(a) ? string.Equals(a, b) : string.IsNullOrEmpty(b);
        }

        public void SaveLastUsedGroupingValuesForOrder(ISharedPreferences sharedPreferences, int orderId)
        {
            // Nothing is saved when all three levels are null or empty, or when orderId is 0.
            if (GroupingsSettings != null && sharedPreferences != null && orderId != 0 && !(string.IsNullOrEmpty(Level1Value) && string.IsNullOrEmpty(Level2Value) && string.IsNullOrEmpty(Level3Value)))
            {
                sharedPreferences.LastUsedGroupingValuesForOrder = new Bll.Models.LastUsedGroupingValuesForOrder(orderId, Level1Value, Level2Value, Level3Value);
            }
        }
    }
}
