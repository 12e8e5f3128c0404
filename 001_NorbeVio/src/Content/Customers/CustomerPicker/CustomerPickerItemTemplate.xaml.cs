/*
 * A Grid-based item layout whose XAML is compiled at build time and loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Customers.CustomerPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerPickerItemTemplate : Grid
    {
        public CustomerPickerItemTemplate()
        {
            // Builds the views declared in the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
