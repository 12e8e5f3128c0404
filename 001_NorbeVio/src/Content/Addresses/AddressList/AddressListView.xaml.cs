/*
 * Code-behind for the address list layout, which only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Addresses.AddressList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressListView : StackLayout
    {
        public AddressListView()
        {
            InitializeComponent();
        }
    }
}
