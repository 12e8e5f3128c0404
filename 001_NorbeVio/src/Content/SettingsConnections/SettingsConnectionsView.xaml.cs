/*
 * Code-behind for a Xamarin.Forms view whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsConnections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsConnectionsView : ContentView
    {
        public SettingsConnectionsView()
        {
            // Builds the elements declared in the XAML; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
