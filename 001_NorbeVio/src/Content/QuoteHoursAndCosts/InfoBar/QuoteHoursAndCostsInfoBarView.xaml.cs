/*
 * Grid-based view whose layout comes from XAML compiled at build time rather than parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteHoursAndCosts.InfoBar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteHoursAndCostsInfoBarView : Grid
    {
        public QuoteHoursAndCostsInfoBarView()
        {
            // Creates the children declared in the paired XAML; fields for named elements stay
            // null until this runs.
            InitializeComponent();
        }
    }
}
