/*
 * Connects a XAML-defined layout to its view model: when the binding context changes, the view
 * registers itself as the view model's list-item updater, so the view model can ask the ListView
 * to refresh, re-show or re-sort items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList.AddToOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListAddToOrderView : AbsoluteLayout, IInvalidatableView, IListViewItemUpdate
    {
        public QuickListAddToOrderView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The view registers only with a QuickListAddToOrderViewModel; any other binding
            // context leaves no updater set.
            if (BindingContext is QuickListAddToOrderViewModel viewModel)
            {
                viewModel.ListViewItemUpdater = this;
            }
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Completes at once and ignores navigatedBackward.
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

        public void ForceUpdateSortings(IEnumerable<Controls.FieldDescriptor> sortings)
        {
            ListView.UpdateSorting(sortings, true);
        }
    }
}
