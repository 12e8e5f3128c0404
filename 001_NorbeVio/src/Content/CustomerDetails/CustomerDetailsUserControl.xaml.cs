/*
 * Code-behind for a XAML-compiled StackLayout whose constructor builds the layout declared in its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CustomerDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetailsUserControl : StackLayout
    {
        public CustomerDetailsUserControl()
        {
            InitializeComponent();
        }
    }
}
