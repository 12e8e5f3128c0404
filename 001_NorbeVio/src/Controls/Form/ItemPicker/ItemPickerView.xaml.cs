/*
 * Wraps a Syncfusion list in a picker with a search bar. When its binding context becomes an
 * ItemPickerViewModel, it hooks the view model's search event, applies the view model's filter,
 * and groups items by grouping text if any item has one. Layout passes focus the search field
 * after the search bar is activated, and collapse the groups once. Search-driven filter refreshes
 * are throttled and posted to the main thread, headers without a string key get zero height, and a
 * bindable Sorting property is passed on to the list when it is a SortableListView.
 */
using System;
using NorbeVio.Content.Templates;
using NorbeVio.Converters;
using NorbeVio.Controls.Form;
using static NorbeVio.Content.OrderList.OrderListView;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Helpers;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using NorbeVio.Bll.Enums;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorbeVio.Controls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.ItemPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemPickerView
    {
        /// <summary>
        /// EvaluateSortingChange sits in the coerce-value slot, so it runs on each set before the
        /// value is stored and hands the value back unchanged.
        /// </summary>
        public static readonly BindableProperty SortingProperty = BindableProperty.Create(nameof(Sorting), typeof(FieldDescriptor), typeof(ItemPickerView), default(FieldDescriptor), BindingMode.OneWay, null, null, null, EvaluateSortingChange);
        /// <summary>
        /// Set when the search bar becomes active and cleared by the next layout pass with a
        /// positive size, which then focuses the field.
        /// </summary>
        bool _pendingSearchFocus;
        /// <summary>
        /// Only ever set to true, so groups are collapsed on the first layout after the data source
        /// gets a source and later layouts leave the user's expanded groups alone.
        /// </summary>
        bool _groupsCollapseChecked;

        /// <summary>
        /// A single shared instance, so rapid search executions within the 500 ms window fold into
        /// fewer filter refreshes.
        /// </summary>
        ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();

        public ItemPickerView()
        {
            InitializeComponent();

            // if searchbar is activated, we give the focus to searchfield when ready
            SearchBarWrapper.IsActiveChanged += active =>
            {
                if (active) _pendingSearchFocus = true;
            };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Focusing before the view has a real size is deferred by keeping the flag set until a
            // sized pass arrives.
            if (width > 0 && height > 0)
            {
                // make search field have focus when available
                if (_pendingSearchFocus)
                {
                    _pendingSearchFocus = false;
                    SearchBarWrapper.FindByName<SearchEntryBox>("SearchField")?.Focus();
                }
            }

            // collapse groups
            if (ListView.DataSource.Source != null && !_groupsCollapseChecked)
            {
                // Set before the loop so the collapse pass cannot run again on a later layout.
                _groupsCollapseChecked = true;
                foreach (var group in ListView.DataSource.Groups)
                {
                    bool collapse = true;

                    // if there is an selected item we don't need to collapse this group
                    if (ListView.SelectedItem != null && group.Items != null && group.Items.ToList<object>().Contains(ListView.SelectedItem))
                        collapse = false;

                    // groups with no key or with the group key none stay expanded, so their options are not hidden
                    if (!IsGroupVisible(group.Key) || group.Key.Equals(SharedStrings.Common_OptionNone))
                        collapse = false;

                    // For example, with a selected item in group "B", groups "A" and "C" collapse
                    // while "B", a null-key group and the "none" group stay open.
                    if (collapse)
                        group.Collapse();
                }
            }
        }

        protected override void OnBindingContextChanged()
        {
            // Refreshes are deferred until EndInit, so the filter and grouping changes below reach
            // the list together.
            ListView.DataSource.BeginInit();

            base.OnBindingContextChanged();
            if (BindingContext is ItemPickerViewModel vm)
            {
                vm.SearchBar.ExecuteSearch += SearchBar_ExecuteSearch;

                UpdateFilter();

                // if items has groups we want to add the groupingtext descriptor
                // only if there exists at least one item that has a grouping text
                if (vm.Items is IEnumerable<object> pickerItems && pickerItems.Any(pickerItem => pickerItem is ListItemPickerViewModelBase itemViewModel && !string.IsNullOrEmpty(itemViewModel.GroupingText)))
                {
                    // Removes any earlier grouping so the grouping text is the only descriptor.
                    ListView.DataSource.GroupDescriptors.Clear();
                    ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor(nameof(ListItemPickerViewModelBase.GroupingText))
                    {
                        Comparer = new AlphabeticalGroupComparer(GroupingFieldId.EventTitle)
                    });
                }
            }

            ListView.DataSource.EndInit();
        }

        private void SearchBar_ExecuteSearch(object sender, EventArgs e)
        {
            UpdateFilter(true);
        }

        private void UpdateFilter(bool throttle = false)
        {
            var updateAction = new Action(() =>
            {
                // The filter is read again from the current BindingContext on each update, so a
                // new view model's filter takes effect.
                ListView.DataSource.Filter = ((ItemPickerViewModel)BindingContext).FilterItems;
                ListView.DataSource.RefreshFilter();
            });

            if (throttle)
            {
                _refreshThrottleHelper.Throttle(task =>
                {
                    // The throttled callback is posted to the main thread before it touches the
                    // list's data source.
                    ThreadHelper.BeginInvokeOnMainThread(new Action(() =>
                    {
                        updateAction();
                    }));
                }, 500);
            }
            else
            {
                updateAction();
            }
        }

        // if a group returns false here, the group will be completely hidden
        private bool IsGroupVisible(object groupKey) => groupKey != null && groupKey is string groupKeyString && !string.IsNullOrEmpty(groupKeyString);

        void SortableListView_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (!(sender is SortableListView)) return;
            // Only the header row is sized here; Handled tells the list to use the zero size, e.g.
            // for a null or empty key.
            if (e.ItemType == ItemType.GroupHeader && !IsGroupVisible(((GroupResult)e.ItemData).Key))
            {
                e.ItemSize = 0;
                e.Handled = true;
            }
        }

        public FieldDescriptor Sorting
        {
            get => (FieldDescriptor)GetValue(SortingProperty);
            set => SetValue(SortingProperty, value);
        }

        static object EvaluateSortingChange(BindableObject bindable, object value)
        {
            if (value is FieldDescriptor newFieldDescriptor && bindable is ItemPickerView itemPickerView && itemPickerView.ListView is SortableListView listView)
            {
                listView.UpdateSorting(new[] { newFieldDescriptor }, false);
            }

            return value;
        }
    }
}
