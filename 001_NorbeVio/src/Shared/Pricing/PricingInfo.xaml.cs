/*
 * Code-behind for a stack layout whose child views come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared.Pricing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PricingInfo : StackLayout
    {
        public PricingInfo()
        {
            // Loads the paired XAML markup and creates its child views.
            InitializeComponent();
        }
    }
}
