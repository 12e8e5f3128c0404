/*
 * A grid whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostsListItemView : Grid
    {
        public HoursAndCostsListItemView()
        {
            // Loads the children declared in XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
