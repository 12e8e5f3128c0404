/*
 * Code-behind for a view whose XAML is compiled at build time; it has no logic of its own.
 */
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsOrderSummaryView
    {
        public SettingsOrderSummaryView()
        {
            // Builds the controls declared in the XAML, which do not exist before this call.
            InitializeComponent();
        }
    }
}
