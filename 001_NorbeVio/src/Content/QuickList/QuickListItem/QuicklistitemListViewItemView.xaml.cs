/*
 * Code-behind for a Grid-based list item view whose layout is declared in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList.QuickListItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuicklistitemListViewItemView : Grid
    {
        public QuicklistitemListViewItemView()
        {
            // Builds the children declared in the XAML; the Grid stays empty without this call.
            InitializeComponent();
        }
    }
}
