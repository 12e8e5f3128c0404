/*
 * Code-behind for a Grid view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrderInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderInfoView : Grid
    {
        public PurchaseOrderInfoView()
        {
            // Builds the XAML-defined children, so named elements can only be used after this
            // call.
            InitializeComponent();
        }
    }
}
