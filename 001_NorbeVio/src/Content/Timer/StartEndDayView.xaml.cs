/*
 * Code-behind for a StackLayout whose XAML is compiled at build time; it only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartEndDayView : StackLayout
    {
        #region Views

        public StartEndDayView()
        {
            // Builds the XAML-declared children; named elements stay null until this generated
            // call runs.
            InitializeComponent();
        }

        #endregion
    }
}
