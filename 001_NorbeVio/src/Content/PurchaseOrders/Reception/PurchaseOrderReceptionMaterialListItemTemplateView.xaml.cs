/*
 * Grid view whose contents are declared in compiled XAML and built when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderReceptionMaterialListItemTemplateView : Grid
    {
        public PurchaseOrderReceptionMaterialListItemTemplateView()
        {
            // Creates the XAML-declared children; without this call the grid would have none of
            // them.
            InitializeComponent();
        }
    }
}
