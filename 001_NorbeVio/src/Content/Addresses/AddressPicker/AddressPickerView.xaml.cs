/*
 * Code-behind for the address picker layout, which only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Addresses.AddressPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressPickerView : StackLayout
    {
        public AddressPickerView()
        {
            InitializeComponent();
        }
    }
}
