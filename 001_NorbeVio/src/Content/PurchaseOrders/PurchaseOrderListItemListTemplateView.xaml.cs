/*
 * Code-behind for a Grid whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderListItemListTemplateView : Grid
    {
        public PurchaseOrderListItemListTemplateView()
        {
            // Builds the children from the compiled XAML; without this call the Grid stays empty.
            InitializeComponent();
        }
    }
}
