/*
 * Code-behind for a stack layout whose children are declared in XAML compiled at build time.
 */
using NorbeVio.Content.SettingsSystemTools;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsSystemTools
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSystemToolsView : StackLayout
    {
        public SettingsSystemToolsView()
        {
            // Builds the XAML-declared children; named elements from the markup stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
