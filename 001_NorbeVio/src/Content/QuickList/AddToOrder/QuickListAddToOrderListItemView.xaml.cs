/*
 * Code-behind for a Grid-based list item view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList.AddToOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListAddToOrderListItemView : Grid
    {
        public QuickListAddToOrderListItemView()
        {
            // Builds the children declared in the XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
