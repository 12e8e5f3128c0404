/*
 * Code-behind for a Grid item view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteHoursAndCostsListItemView : Grid
    {
        public QuoteHoursAndCostsListItemView()
        {
            // Builds the XAML-declared children; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
