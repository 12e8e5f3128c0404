/*
 * Grid-based list item view whose layout comes entirely from its build-time compiled XAML.
 */
using System.Timers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationList {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationListItemView : Grid {
        public InstallationListItemView() {
            // Creates the children declared in XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
