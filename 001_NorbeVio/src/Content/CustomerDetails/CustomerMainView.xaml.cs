/*
 * Code-behind for an absolute layout whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CustomerDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerMainView : AbsoluteLayout
    {
        public CustomerMainView()
        {
            // Loads the children declared in XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
