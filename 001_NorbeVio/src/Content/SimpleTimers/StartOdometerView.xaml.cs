/*
 * Code-behind for an AbsoluteLayout whose content is declared in XAML, compiled ahead of time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SimpleTimers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartOdometerView : Xamarin.Forms.AbsoluteLayout
    {
        public StartOdometerView()
        {
            // Builds the XAML-declared child elements; without this call the layout stays empty.
            InitializeComponent ();
        }
    }
}
