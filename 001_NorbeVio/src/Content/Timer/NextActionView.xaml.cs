/*
 * Code-behind for a StackLayout whose XAML is compiled at build time and loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NextActionView : StackLayout
    {
        public NextActionView()
        {
            // Builds the child views from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
