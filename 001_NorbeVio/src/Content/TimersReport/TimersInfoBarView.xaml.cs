/*
 * Code-behind for a Grid view whose XAML layout is compiled at build time.
 */
namespace NorbeVio.Content.TimersReport
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimersInfoBarView : Grid
    {
        public TimersInfoBarView()
        {
            // Loads the XAML-defined children; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
