/*
 * Wraps one grouping's config model for editing, and each setter for enabled, locked and default
 * value writes the new value straight back into the same GroupingConfigModel when SetField reports
 * a change. The constructor builds a picker list that starts with an empty-valued none entry and
 * can be filtered by a parent grouping's value. It then selects the entry that matches the current
 * value, and because selecting an item sets DefaultValue, the selection flows into the model.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingConfigViewModel : ViewModelBase
    {
        GroupingValuePickerItem _selectedItem;
        bool _isEnabled;
        bool _isLocked;
        string _defaultValue;

        GroupingConfigModel Model { get; }

        public string Title { get; }

        public new bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (SetField(ref _isEnabled, value))
                {
                    Model.IsEnabled = _isEnabled;
                }
            }
        }

        public new bool IsLocked
        {
            get => _isLocked;
            set
            {
                if (SetField(ref _isLocked, value))
                {
                    Model.IsLocked = _isLocked;
                }
            }
        }

        public string DefaultValue
        {
            get => _defaultValue;
            set
            {
                if (SetField(ref _defaultValue, value))
                {
                    Model.DefaultValue = _defaultValue;
                }
            }
        }

        public IEnumerable<GroupingValuePickerItem> ListItems { get; }

        public GroupingValuePickerItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Picking an item goes through DefaultValue, so the model's default becomes the
                // picked item's value.
                if (SetField(ref _selectedItem, value))
                {
                    DefaultValue = value.Value;
                }
            }
        }

        public GroupingConfigViewModel(GroupingConfigModel model, string title, string currentValue, string dependOnValue)
        {
            Model = model;
            Title = title;
            // An explicit current value wins; without one, the model's stored default is what the
            // selection is matched against.
            var value = currentValue ?? model.DefaultValue;
            if (model.ListItemValues != null && model.ListItemValues.Any())
            {
                // With a parent value, only items whose DependOnValue is empty or equal to it are
                // kept: parent "A" keeps items tagged "" or "A" and drops "B". With no parent
                // value, every item is kept.
                var items = dependOnValue != null
                                ? model.ListItemValues.Where(i => string.IsNullOrEmpty(i.DependOnValue) || i.DependOnValue == dependOnValue).Select(item => new GroupingValuePickerItem(item)).ToList()
                                : model.ListItemValues.Select(item => new GroupingValuePickerItem(item)).ToList();
                var noneValue = new GroupingValuePickerItem(new GroupingValueModel("", Resource.LocalizedStrings.SharedStrings.Common_OptionNone));

                ListItems = new[]
                {
                    noneValue,
                }.Union(items).ToList();

                // A value missing from the filtered list falls back to the none entry. This
                // assignment already writes the entry's value, "" for none, into
                // Model.DefaultValue before the lines below run.
                SelectedItem = ListItems.FirstOrDefault(item => item.Value == value) ?? noneValue;
            }

            // When there are no list items none of the above runs, and these lines alone load the
            // fields from the model; writing equal values back leaves the model as it was.
            IsEnabled = Model.IsEnabled;
            IsLocked = Model.IsLocked;
            DefaultValue = Model.DefaultValue;
        }
    }
}
