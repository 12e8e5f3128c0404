/*
 * Grid subclass whose whole layout comes from its paired XAML markup, loaded when constructed.
 */
using NorbeVio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Addresses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressListItemTemplate : Grid
    {
        public AddressListItemTemplate()
        {
            // Builds the children declared in XAML; named elements don't exist until this call
            // returns.
            InitializeComponent();
        }
    }
}
