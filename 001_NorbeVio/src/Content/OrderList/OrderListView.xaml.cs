/*
 * Shows order items in a grouped Syncfusion list and keeps the group holding the selected item
 * open. On load it copies the view model's selection into the list and subscribes to the view
 * model's grouping-field and collapse events. It then applies the grouping field stored in shared
 * preferences for this screen. A grouping change replaces the data source's group descriptor with
 * one ordered by AlphabeticalGroupComparer, then may collapse every group but the selected one.
 * Selection changes, Android descendant additions and multi-group collapses each bring the
 * selected item's group back into view.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListView : ListViewBase
    {
        /// <summary>
        /// Stripped from the enum value's name to get the item property to group by, so a value
        /// named OrderList_X groups on property X.
        /// </summary>
        const string orderListGroupingsPrefix = "OrderList_";
        /// <summary>
        /// Type name of the current binding context, used as the preferences key so each view model
        /// type keeps its own grouping and collapse settings.
        /// </summary>
        private string ScreenId => ((object)BindingContext).GetType().Name;

        protected ISharedPreferences _sharedPreferences;

        public OrderListView(ISharedPreferences sharedPreferences)
        {
            InitializeComponent();
            // Only on Android does adding descendant elements to the list re-expand the selected
            // item's group.
            if (Device.RuntimePlatform == "Android")
            {
                ListView.DescendantAdded += ListView_DescendantAdded;
            }
            _sharedPreferences = sharedPreferences;
        }

        private void ListView_GroupCollapsing(object sender, GroupExpandCollapseChangingEventArgs e)
        {
            //only react when several groups are collapsed at once: keep the selected item visible
            if (e.Groups.Count > 1)
            {
                // Looks only among the groups being collapsed, comparing each group's items
                // against the current selection.
                var groupWIthSelectedItem = e.Groups.FirstOrDefault(x => x.Items.ToList<OrderListItemTemplateViewModel>().Contains(ListView.SelectedItem));
                //if no group holds the selected item, do not need to take an action in this function
                if (groupWIthSelectedItem == null)
                    return;

                // Cancels the bulk collapse and redoes it group by group, so the selected item's
                // group stays open.
                e.Cancel = true;
                //collapse all other groups
                foreach (GroupResult group in ListView.DataSource.Groups)
                {
                    //the group with the selected item should not be collapsed
                    if (groupWIthSelectedItem.Key != group.Key)
                        ListView.CollapseGroup(group);
                }
                //but expanded
                ListView.ExpandGroup(groupWIthSelectedItem);
            }
        }

        private void ListView_DescendantAdded(object sender, ElementEventArgs e)
        {
            // Needs both active grouping and a selection, otherwise there is no group to open.
            if (ListView.DataSource.Groups.Count > 0 && ListView.SelectedItem != null)
            {
                ExpandGroupWithSelectedItem();
            }
        }

        private void ListView_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SfListView.SelectedItemProperty.PropertyName)
            {
                if (ListView.SelectedItem != null)
                {
                    ExpandGroupWithSelectedItem();
                }
            }
        }

        /// <summary>
        /// Selection is set before the subscriptions; the grouping call with null arguments then
        /// falls back to the stored preference.
        /// </summary>
        void ListView_OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            var viewModel = (OrderListViewModel)ListView.BindingContext;
            ListView.SelectedItem = viewModel.SelectedItem;
            viewModel.GroupingFieldChanged += OrderListView_GroupingFieldChanged;
            viewModel.CollapseGroups += ViewModel_CollapseGroups;
            OrderListView_GroupingFieldChanged(null, null);
        }

        private void ViewModel_CollapseGroups(object sender, System.EventArgs e)
        {
            // Collapsing happens only when this screen's preference asks for it; the selected
            // item's group is then reopened.
            if (_sharedPreferences.GetShouldCollapseGroups(ScreenId))
            {
                ListView.CollapseAll();

                var groupWIthSelectedItem = ListView.DataSource?.Groups?.FirstOrDefault(x => x.Items.ToList<OrderListItemTemplateViewModel>().Contains(ListView.SelectedItem));

                if (groupWIthSelectedItem != null)
                {
                    ListView.ExpandGroup(groupWIthSelectedItem);
                }
            }
        }

        void OrderListView_GroupingFieldChanged(object sender, EventArgs<GroupingFieldId> e)
        {
            // A null event, as sent from the load handler, falls back to the stored field,
            // defaulting to None.
            var groupField = e?.Value ?? _sharedPreferences.GetGroupingField(ScreenId, GroupingFieldId.None);

            var groupingFieldString = groupField.ToString().Replace(orderListGroupingsPrefix, string.Empty);

            // For None with descriptors present, grouping is cleared and the method returns
            // without collapsing; with none present it falls through to the collapse step.
            if (groupField == GroupingFieldId.None)
            {
                if (ListView.DataSource.GroupDescriptors.Count > 0)
                {
                    ListView.DataSource.GroupDescriptors.Clear();
                    return;
                }
            }
            else
            {
                // The same field as the current first descriptor is a no-op, so the list is not
                // regrouped needlessly.
                if (ListView.DataSource.GroupDescriptors.Count > 0 &&
                    ListView.DataSource.GroupDescriptors.First().PropertyName == groupingFieldString)
                    return;
                
                // Clearing before adding leaves exactly one group descriptor.
                ListView.DataSource.GroupDescriptors.Clear();
                ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor(groupingFieldString) { Comparer = new AlphabeticalGroupComparer(groupField) });
            }
            ViewModel_CollapseGroups(null, null);
        }

        private void ExpandGroupWithSelectedItem()
        {
            var selectedItem = ListView.SelectedItem;

            if (selectedItem != null)
            {
                // Items may be null, hence the comparison with true.
                var selectedGroup = ListView.DataSource.Groups.FirstOrDefault(x => x.Items?.ToList<OrderListItemTemplateViewModel>().Contains(selectedItem) == true);
                // Only a collapsed group is expanded.
                if (selectedGroup != null && !selectedGroup.IsExpand)
                {
                    selectedGroup.Expand();
                }
            }
        }

        /// <summary>
        /// Orders group headers: placeholder keys sort last, week and month keys by number, and all
        /// other keys case-insensitively by ordinal.
        /// </summary>
        public class AlphabeticalGroupComparer : System.Collections.Generic.IComparer<GroupResult>
        {
            private readonly GroupingFieldId _groupingFieldId;

            public AlphabeticalGroupComparer(GroupingFieldId groupingFieldId)
            {
                _groupingFieldId = groupingFieldId;
            }

            /// <summary>
            /// Splits on runs of non-digits and reads the first number as the week and the second
            /// as the year. The year defaults to the current year, and a failed parse gives 0. For
            /// "W5 2023" the parts are "", "5" and "2023", giving 202305.
            /// </summary>
            private int GetSortingValueFromWeekString(string weekText)
            {
				string[] values = Regex.Split(weekText, "\\D+");
                var week = 00;
                var year = DateTime.Now.Year;
                if (values != null)
                {
                    bool isWeek = true;
                    foreach (string veza in values)
                    {
                        if (!string.IsNullOrEmpty(veza))
                        {
                            if (isWeek)
                            {
                                int.TryParse(veza, out week);
                                isWeek = false;
                            }
                            else
                            {
                                int.TryParse(veza, out year);
                                break;
                            }
                        }
                    }
                }
                // year * 100 + week orders by year first, then by week, as long as the week stays
                // below 100.
                return year * 100 + week;
            }

            public int Compare(GroupResult x, GroupResult y)
            {
                // Null groups or keys become empty strings; keys are cast to string.
                var left = (string)x?.Key ?? string.Empty;
                var right = (string)y?.Key ?? string.Empty;

                var none = SharedStrings.General_None;
                var noCategory = SharedStrings.ChecklistAdd_NoCategory;
                var noDate = SharedStrings.NoDate;
                // The left key is checked first, so it returns 1 whenever the left key is a
                // placeholder, even if the right key is one too.
                if (left.Equals(none) ||
                    left.Equals(noCategory) ||
                    left.Equals(noDate))
                {
                    return 1;
                }
                if (right.Equals(none) ||
                    right.Equals(noCategory) ||
                    right.Equals(noDate))
                {
                    return -1;
                }

                // Month keys go through the same numeric parse as weeks.
                if (_groupingFieldId == GroupingFieldId.week_1 || _groupingFieldId == GroupingFieldId.week_2 || _groupingFieldId == GroupingFieldId.month)
                {
                    var valueL = GetSortingValueFromWeekString(left);
                    var valueR = GetSortingValueFromWeekString(right);

                    return valueL.CompareTo(valueR);
                }
                else
                    return StringComparer.OrdinalIgnoreCase.Compare(left, right);
            }
        }

        /// <summary>
        /// Exposes the XAML-named list to the base class.
        /// </summary>
        public override SfListView ListViewControl => ListView;
    }
}
