/*
 * A StackLayout whose child views are defined in its XAML, compiled rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderEditor : StackLayout
    {
		public PurchaseOrderEditor()
        {
            // Builds the XAML-defined children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
