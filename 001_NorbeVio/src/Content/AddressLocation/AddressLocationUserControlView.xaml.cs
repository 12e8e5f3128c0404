/*
 * Code-behind for a StackLayout whose layout is defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.AddressLocation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressLocationUserControlView : StackLayout
    {
        public AddressLocationUserControlView()
        {
            // Builds the XAML-declared children, so they exist only after this call.
            InitializeComponent();
        }
    }
}
