using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorbeVio.Bll.Enums;
using Syncfusion.DataSource;
using Syncfusion.GridCommon.ScrollAxis;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.DataSources;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;

namespace NorbeVio.Controls.Common
{
    public static class SfListViewExtensions
    {
        /// <summary>
        /// Calls a non-public LayoutManager method by name; First throws if a Syncfusion version no
        /// longer has a method with that name.
        /// </summary>
        private static void UpdateSelectedItems(this SfListView listView)
        {
            // В новых версиях SF реализуется внутренний вызов метода через рефлекшн
            listView.LayoutManager.GetType()
                .GetRuntimeMethods()
                .First(x => x.Name == "UpdateSelectedItems")
                // Обновляем в LayoutManager свойство, хранящее выделенные элементы списка
                // Так как стандартное обновление блокируется условием с флагом
                .Invoke(listView.LayoutManager, null);

        }

        /// <summary>
        /// Resolves the item's row index through non-public members of LayoutManager and its item
        /// info, then redraws just that row. Items without item info are ignored.
        /// </summary>
        public static void RefreshItem(this SfListView listView, object item)
        {
            var itemInfo = listView.LayoutManager.GetType()
                .GetRuntimeMethods()
                .First(x => x.Name == "GetItemInfo")
                .Invoke(listView.LayoutManager, new[] {item}) as ListViewItemInfoBase;

            if (itemInfo != null)
            {
                var index = (int) itemInfo.GetType()
                    .GetProperty("ItemIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(itemInfo);

                // Start and end index are equal so only one row is refreshed.
                listView.RefreshListViewItem(index, index, true);
            }
        }

        public static void UpdateSelectionVisibility(this SfListView listView)
        {
            // Scrolls only when the selection is outside the visible rows.
            ScrollToSelectedItem(listView, listView.SelectedItem, false);
        }

        public static void ForceUpdateSelectionVisibility(this SfListView listView)
        {
            // Refreshes the layout manager's stored selection first so the later scroll sees the
            // current selection.
            listView.UpdateSelectedItems();
            ScrollToSelectedItem(listView, listView.SelectedItem, false);
        }

        public static void ForceUpdateItemVisibility(this SfListView listView, object item)
        {
            ScrollToSelectedItem(listView, item, false);
        }

        private static void ScrollToSelectedItem(SfListView listView, object item, bool forceScroll)
        {
            if (item == null)
                return;

            // On UWP the check is on DataSource.Source, elsewhere on ItemsSource; with nothing to
            // read there is nothing to scroll to.
            if (Device.RuntimePlatform == "UWP" && listView.DataSource?.Source == null || Device.RuntimePlatform != "UWP" && listView.ItemsSource == null)
                return;

            // Feeds ItemsSource into the data source when it has no source yet, so DisplayItems
            // can be searched.
            if (listView.DataSource.Source == null)
                listView.DataSource.Source = listView.ItemsSource as System.Collections.IEnumerable;

            // An item not among the display items gives -1 and is not scrolled to.
            int selectedIndex = listView.DataSource.DisplayItems.IndexOf(item);
            if (selectedIndex < 0)
                return;

            ScrollAxisBase scrollRows = listView.GetVisualContainer().ScrollRows;
            // Scrolls when the item is at or above the first visible line or at or below the last
            // visible line; otherwise the view stays where it is.
            if (forceScroll || scrollRows.ScrollLineIndex >= selectedIndex || scrollRows.LastBodyVisibleLineIndex <= selectedIndex)
            {
                listView.LayoutManager.ScrollToRowIndex(selectedIndex, true);
            }
        }

        /// <summary>
        /// Group fields always come first as ascending sorts, then requested sortings whose
        /// property is not already present. Example: groups on Status and sortings on Date and
        /// Status give Status, Date. With ignoreFinished, finished (IsDone) items keep the rows they
        /// had and only the unfinished ones are re-sorted, into the rows left.
        /// </summary>
        public static void UpdateSorting(this SfListView listView, IEnumerable<FieldDescriptor> sortings, bool forceUpdate = false, bool ignoreFinished = false)
        {
            // Null, empty or all-null input is treated as no extra sorting, leaving only the group
            // sorts.
            if(sortings == null || !sortings.Any() || sortings.All(x => x == null))
                sortings = new List<FieldDescriptor>();

            List<GroupDescriptor> currentGroups = listView.DataSource.GroupDescriptors.ToList();

            List<SortDescriptor> currentSortings = listView.DataSource.SortDescriptors.ToList();
            // Adding group sortings to sortings for sorting preserved for swiping of one sort to all groups
            List<SortDescriptor> oldField = currentGroups.Select(item => new SortDescriptor(item.PropertyName)).ToList();

            // Other sortings which are not in groups
            List<SortDescriptor> newSortings = sortings.Select(ConvertToSortDescriptor).ToList();
            // Adding to result all new sortings to result
            List<SortDescriptor> res = oldField;
            foreach (var sorting in newSortings)
            {
                if (!res.Any(x => x.PropertyName == sorting.PropertyName))
                    res.Add(sorting);
            }

            // Rebuilt only when forced or when the property/direction pairs differ, to avoid
            // needless regrouping.
            if (forceUpdate || IsSortingChanged(res, currentSortings))
            {
                List<object> rowsBefore = listView.DataSource.DisplayItems.ToList();
                listView.DataSource.BeginInit();

                // Expansion states are captured by position, since rebuilding the descriptors
                // recreates the groups.
                bool[] expandedGroups = listView.DataSource.Groups.Select(x => x.IsExpand).ToArray();

                listView.DataSource.GroupDescriptors.Clear();
                listView.DataSource.SortDescriptors.Clear();

                // Group descriptors are re-added unchanged; only the sort descriptors actually
                // change.
                currentGroups.ForEach(listView.DataSource.GroupDescriptors.Add);
                res.ForEach(listView.DataSource.SortDescriptors.Add);

                listView.DataSource.EndInit();

                if (ignoreFinished)
                    KeepFinishedInPlace(listView, rowsBefore, currentGroups);

                // Restores expansion by index, which assumes the rebuilt groups keep the count and
                // order of the old ones; an extra group would run past the saved array.
                for (int i = 0; i < listView.DataSource.Groups.Count; i++)
                {
                    if (expandedGroups[i])
                        listView.DataSource.Groups[i].Expand();
                    else
                        listView.DataSource.Groups[i].Collapse();
                }
            }
        }

        // The unfinished items, in their new sorted order, fill the rows the unfinished items had;
        // items new to the list follow in sorted order. The order is then fixed by one positional
        // sort after the group sorts.
        private static void KeepFinishedInPlace(SfListView listView, List<object> rowsBefore, List<GroupDescriptor> groups)
        {
            bool IsFinished(object item) => item?.GetType().GetRuntimeProperty("IsDone")?.GetValue(item) is true;

            var sorted = new Queue<object>(listView.DataSource.DisplayItems.Where(x => !IsFinished(x)));
            List<object> rows = rowsBefore.Where(listView.DataSource.DisplayItems.Contains)
                .Select(x => IsFinished(x) ? x : sorted.Dequeue()).ToList();
            rows.AddRange(listView.DataSource.DisplayItems.Except(rows).ToList());

            listView.DataSource.BeginInit();
            listView.DataSource.SortDescriptors.Clear();
            groups.ForEach(x => listView.DataSource.SortDescriptors.Add(new SortDescriptor(x.PropertyName)));
            listView.DataSource.SortDescriptors.Add(new SortDescriptor { Comparer = Comparer<object>.Create((x, y) => rows.IndexOf(x).CompareTo(rows.IndexOf(y))) });
            listView.DataSource.EndInit();
        }

        //Check if property changes is detected.
        private static bool IsSortingChanged(ICollection<SortDescriptor> newValues, ICollection<SortDescriptor> oldValues)
        {
            if (newValues.Count != oldValues.Count)
            {
                return true;
            }

            // Symmetric difference leaves the descriptors present in only one list; compared on
            // property name and direction only, so comparers are ignored.
            var differents = new HashSet<SortDescriptor>(newValues, new SortDescriptorComparer());
            differents.SymmetricExceptWith(oldValues);

            return differents.Count > 0;
        }

        private static SortDescriptor ConvertToSortDescriptor(FieldDescriptor field)
        {
            var sorting = new SortDescriptor(field.PropertyName, field.Direction == SortingOrder.Ascending ? Syncfusion.DataSource.ListSortDirection.Ascending : Syncfusion.DataSource.ListSortDirection.Descending);
            if (field.Comparer != null)
            {
                sorting.Comparer = field.Comparer;

                // A comparer that tracks direction gets the descriptor's direction copied onto it.
                if (sorting.Comparer is ISortDirection descendingComparer)
                {
                    descendingComparer.SortDirection = sorting.Direction;
                }
            }

            return sorting;
        }

        private class SortDescriptorComparer : IEqualityComparer<SortDescriptor>
        {
            public bool Equals(SortDescriptor x, SortDescriptor y)
            {
                // Two nulls count as unequal.
                return x != null && y != null && x.PropertyName == y.PropertyName && x.Direction == y.Direction;
            }

            public int GetHashCode(SortDescriptor obj)
            {
                return $"{obj.PropertyName} {obj.Direction}".GetHashCode();
            }
        }
    }
}
