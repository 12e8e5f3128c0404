/*
 * Grid view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogMainView : Grid
    {
        public TravelLogMainView()
        {
            // Loads the XAML-defined children; the grid stays empty without this call.
            InitializeComponent();
        }
    }
}
