/*
 * Code-behind for a compiled-XAML StackLayout whose constructor only builds its markup-declared
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderConfirmReceiptView : StackLayout
    {
        public PurchaseOrderConfirmReceiptView()
        {
            // Creates the children declared in the paired XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
