/*
 * Keeps a grouped Syncfusion list in step with its view model. When the model's selected item
 * changes, the list scrolls so that item shows with a row of margin. When the list loads or its
 * selection changes, the group holding the selection is expanded. Binding hands this view to the
 * model as its list updater, so the model can refresh, re-show or re-sort items through the
 * Invalidation members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonItemContentView : AbsoluteLayout, IInvalidatableView, IListViewItemUpdate
    {
        public CommonItemContentView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is CommonItemContentViewModel viewModel)
            {
                // Subscribes to the model's SelectedItem changes so that each new selection is
                // scrolled into view.
                viewModel.ListenTo<CommmonItemContentItemViewModel>(this, nameof(viewModel.SelectedItem),
                    item => UpdateSelectionVisibility(item));

                // Lets the view model reach the list through IListViewItemUpdate without holding
                // the control itself.
                viewModel.ListViewItemUpdater = this;
            }
        }

        /// <summary>
        /// Updates the selection visibility.
        /// </summary>
        /// <param name="item">Item that need to scroll to</param>
        void UpdateSelectionVisibility(CommmonItemContentItemViewModel item)
        {
            // IndexOf returns -1 when the item is not in DisplayItems, e.g. hidden by a filter; such
            // an item is not scrolled to.
            var selectedIndex = this.ListView.DataSource.DisplayItems.IndexOf(item);
            if (selectedIndex >= 0 && selectedIndex < this.ListView.DataSource.DisplayItems.Count)
            {
                //Better when it is scrolled to little bit higher or lower than normal, for seeing where is item located in group
                var visualContainer = this.ListView.GetVisualContainer();
                var scrollRows = visualContainer.ScrollRows;
                // Nudges the target one row past the edge the item sits on. If the top visible
                // line is 5 and the item is 6, the target becomes 5 and the row above shows. If
                // the last visible line is 10 and the item is 9, the target becomes 11.
                if (scrollRows.ScrollLineIndex >= selectedIndex - 1)
                {
                    selectedIndex--;
                }
                else if (scrollRows.LastBodyVisibleLineIndex <= selectedIndex + 1)
                {
                    selectedIndex += 2;
                }

                // Clamps the nudged index, e.g. the last of 12 items (index 11) plus 2 gives 13,
                // which is cut back to 11.
                var index = selectedIndex < this.ListView.DataSource.DisplayItems.Count
                    ? selectedIndex
                    : this.ListView.DataSource.DisplayItems.Count - 1;
                this.ListView.LayoutManager.ScrollToRowIndex(index, Syncfusion.ListView.XForms.ScrollToPosition.MakeVisible, true);
            }
        }

        void ListView_OnLoaded(object sender, Syncfusion.ListView.XForms.ListViewLoadedEventArgs e)
        {
            // Collapses only when the model asks for it. The selection's group is then reopened so
            // the selected row stays visible.
            if (((SortableListView) sender).BindingContext is CommonItemContentViewModel viewModel && viewModel.ShouldCollapseGroups)
            {
                ListView.CollapseAll();
                ExpandGroupWithSelectedItem();
            }
        }

        void ListView_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Syncfusion.ListView.XForms.SfListView.SelectedItemProperty.PropertyName)
            {
                ExpandGroupWithSelectedItem();
            }
            if (e.PropertyName == HeightProperty.PropertyName)
            {
                // Waits 200 ms before re-measuring items, then marshals back to the main thread
                // because the continuation runs off the UI thread.
                Task.Delay(200).ContinueWith(task => ThreadHelper.BeginInvokeOnMainThread(() => ListView.ForceUpdateItemSize()));
            }
        }
        void ExpandGroupWithSelectedItem()
        {
            var selectedItem = ListView.SelectedItem;
            if (selectedItem != null)
            {
                // Finds the group whose items contain the selected object. If no group holds it,
                // group is null and nothing expands.
                var group = ListView.DataSource.Groups
                    .FirstOrDefault(x => x.Items.ToList<CommmonItemContentItemViewModel>().Contains<object>(selectedItem));
                group?.Expand();
            }
        }

        #region Invalidation
        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();
            // Returns an already completed task, so awaiting callers continue at once.
            return Task.FromResult(false);
        }

        public void RefreshListViewItem(object item)
        {
            ListView.RefreshItem(item);
        }

        public void ForceUpdateItemVisibility(object item)
        {
            ListView.ForceUpdateItemVisibility(item);
        }

        public void ForceUpdateSortings(IEnumerable<FieldDescriptor> sortings)
        {
            ListView.UpdateSorting(sortings, ignoreFinished: true);
        }

        #endregion
    }
}
