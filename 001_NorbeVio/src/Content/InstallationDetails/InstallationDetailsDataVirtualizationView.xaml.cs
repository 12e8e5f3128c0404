/*
 * Code-behind for a content view built from compiled XAML; the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationDetailsDataVirtualizationView : ContentView
    {
        public InstallationDetailsDataVirtualizationView()
        {
            InitializeComponent();
        }
    }
}
