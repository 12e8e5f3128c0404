/*
 * Settings for one grouping field: whether it is enabled or locked, its default value and its list
 * of allowed values.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Models
{
    public class GroupingConfigModel
    {
        public bool IsEnabled { get; set; }
        public string DefaultValue { get; set; }
        public List<GroupingValueModel> ListItemValues { get; set; }
        public bool IsLocked { get; set; }

        /// <summary>
        /// Starts with an empty default and an empty list so readers need no null checks.
        /// </summary>
        public GroupingConfigModel()
        {
            DefaultValue = string.Empty;
            ListItemValues = new List<GroupingValueModel>();
        }

        /// <summary>
        /// Deep copy in which each list item is cloned, so edits to the copy's values leave the
        /// original untouched; ListItemValues must be non-null, since Select on null throws.
        /// </summary>
        public GroupingConfigModel Clone()
        {
            return new GroupingConfigModel
            {
                IsEnabled = IsEnabled,
                IsLocked = IsLocked,
                DefaultValue = DefaultValue,
                ListItemValues = new List<GroupingValueModel>(ListItemValues.Select(item => item.Clone()))
            };
        }
    }
}
