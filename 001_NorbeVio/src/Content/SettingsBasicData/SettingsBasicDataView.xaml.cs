/*
 * Code-behind for a settings view that builds its XAML-defined layout when the view is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsBasicData
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsBasicDataView : ContentView
    {
        public SettingsBasicDataView()
        {
            InitializeComponent();
        }
    }
}
