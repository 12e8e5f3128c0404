/*
 * Code-behind for a Grid view whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemView : Grid {

        public MenuItemView() {

            // Builds the XAML-declared children, so none exist before this call.
            InitializeComponent();

        }

    }

}
