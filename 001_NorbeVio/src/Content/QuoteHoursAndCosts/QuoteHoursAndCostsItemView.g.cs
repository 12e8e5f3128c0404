using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteHoursAndCosts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteHoursAndCostsItemView : Grid
    {
        public QuoteHoursAndCostsItemView()
        {
            InitializeComponent();
        }
    }
}
