/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrderSend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderSendDeliveryAddressView : ContentView
    {
        public PurchaseOrderSendDeliveryAddressView()
        {
            // Builds the children declared in the XAML; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
