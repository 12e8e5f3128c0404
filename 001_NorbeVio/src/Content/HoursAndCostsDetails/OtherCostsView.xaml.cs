/*
 * A Xamarin.Forms stack layout whose children are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherCostsView : StackLayout
    {
        public OtherCostsView()
        {
            // Creates the XAML-declared children, which exist only after this call.
            InitializeComponent();
        }
    }
}
