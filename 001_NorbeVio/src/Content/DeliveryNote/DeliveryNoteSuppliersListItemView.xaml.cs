/*
 * Code-behind that loads the compiled XAML layout for one row of the delivery note supplier list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DeliveryNote
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteSuppliersListItemView : Grid
    {
        public DeliveryNoteSuppliersListItemView()
        {
            InitializeComponent();
        }
    }
}
