/*
 * Code-behind for an AbsoluteLayout view whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationCustomerEditor: AbsoluteLayout {
        public InstallationCustomerEditor() {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
