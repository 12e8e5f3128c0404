/*
 * Hosts the purchase order list and, on invalidation, only refreshes the list's selection
 * visibility.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Common;
using NorbeVio.Core.Navigation;

namespace NorbeVio.Content.PurchaseOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderListView : AbsoluteLayout, IInvalidatableView
    {
        public PurchaseOrderListView()
        {
            InitializeComponent();
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();

            // Completes at once, and the navigation direction does not change what is refreshed.
            return Task.FromResult(false);
        }
    }
}
