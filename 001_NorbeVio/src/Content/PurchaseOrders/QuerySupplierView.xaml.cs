/*
 * StackLayout code-behind whose content comes only from its XAML, compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuerySupplierView : StackLayout
    {
        public QuerySupplierView()
        {
            // Builds the XAML-declared children; without it the layout stays empty.
            InitializeComponent();
        }
    }
}
