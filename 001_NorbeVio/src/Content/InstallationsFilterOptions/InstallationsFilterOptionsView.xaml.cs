/*
 * Code-behind for a StackLayout whose child views are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationsFilterOptions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationsFilterOptionsView : StackLayout
    {
        public InstallationsFilterOptionsView()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
