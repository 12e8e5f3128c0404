/*
 * Code-behind for a Grid view whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog.ListOptions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogListOptionsView : Grid
    {
        public TravelLogListOptionsView()
        {
            // Builds the children declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
