/*
 * Code-behind for a Grid-based view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemRequestDetailsView : Grid
    {
        public StoreItemRequestDetailsView()
        {
            InitializeComponent();
        }
    }
}
