/*
 * Base class for layouts that host a Syncfusion SfListView and let a view model drive it. When the
 * binding context becomes an IListViewModel, the view registers itself as that model's item
 * updater and filter target. Calls the model makes later are forwarded to the ListViewControl that
 * the concrete subclass supplies.
 */
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
    public abstract class ListViewBase : AbsoluteLayout, IInvalidatableView, IListViewItemUpdate, IListViewWithFilter
    {
        /// <summary>
        /// Every forwarding method below dereferences this control, so subclasses must return a
        /// non-null instance.
        /// </summary>
        public abstract SfListView ListViewControl { get; }

        protected ListViewBase()
        {
            BindingContextChanged += ListViewBase_BindingContextChanged;
        }

        /// <summary>
        /// Only an IListViewModel context is wired up; any other context is ignored and earlier
        /// registrations are left as they are.
        /// </summary>
        void ListViewBase_BindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext is IListViewModel vm)
            {
                vm.ListViewItemUpdater = this;
                vm.ListViewWithFilter = this;
            }
        }

        /// <summary>
        /// The navigation direction is not used; the method refreshes selection visibility and
        /// returns an already completed task.
        /// </summary>
        public Task Invalidate(bool navigatedBackward)
        {
            ListViewControl.ForceUpdateSelectionVisibility();

            return Task.FromResult(false);
        }

        public void RefreshListViewItem(object item)
        {
            ListViewControl.RefreshItem(item);
        }

        public void ForceUpdateItemVisibility(object item)
        {
            ListViewControl.ForceUpdateItemVisibility(item);
        }

        public void ForceUpdateSortings(IEnumerable<FieldDescriptor> sortings)
        {
            ListViewControl.UpdateSorting(sortings, true);
        }

        public void UpdateFilter(Predicate<object> filter)
        {
            // Without a DataSource the filter is dropped rather than stored, so it has to be
            // applied again once data exists.
            if (ListViewControl.DataSource != null)
            {
                // Assigning Filter alone does not re-evaluate the items; RefreshFilter applies it
                // to the current data.
                ListViewControl.DataSource.Filter = filter;
                ListViewControl.DataSource.RefreshFilter();
            }
        }


    }
}
