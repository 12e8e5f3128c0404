/*
 * Code-behind for a layout hosting a list: once its binding context is the material list view
 * model, it registers itself as that model's item updater, so the model can refresh items,
 * re-check their visibility or reapply sortings on the ListView.
 */
using System.Collections.Generic;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Content.Templates;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Shared;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderReceptionMaterialListView : AbsoluteLayout, IListViewItemUpdate
    {
        public PurchaseOrderReceptionMaterialListView()
        {
            // Builds the XAML tree, including the ListView that every forwarding method below
            // uses.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if(BindingContext is PurchaseOrderReceptionMaterialListViewModel vm)
            {
                // This runs on each context change; a context of another type leaves the earlier
                // model still pointing at this view.
                vm.ListViewItemUpdater = this;
            }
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
            ListView.UpdateSorting(sortings, true);
        }
    }
}
