/*
 * A layout that, once its binding context is a purchase-order list view model, registers itself as
 * that model's item updater, so the model can have the view's ListView refresh an item, recheck
 * its visibility or apply new sortings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Shared;
using NorbeVio.Controls;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using NorbeVio.Controls.Common;

namespace NorbeVio.Content.PurchaseOrders
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PurchaseOrderListItemListView : AbsoluteLayout, IListViewItemUpdate
	{
		public PurchaseOrderListItemListView()
		{
			InitializeComponent();
		}
		
		#region Lifecycle

		protected override void OnBindingContextChanged()
        {
			base.OnBindingContextChanged();
			// Any other binding context type, or null, gives null here, and the view then
			// registers with nothing.
			var vm = BindingContext as PurchaseOrderListItemListViewModel;

			if (vm != null)
            {
				vm.ListViewItemUpdater = this;
            }
		}

		#endregion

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
			ListView.UpdateSorting(sortings, true);
		}
	}
}
