/*
 * Code-behind for the compiled XAML list page; its constructor only loads the markup.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StoreItemRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemRequestListView
    {
        public StoreItemRequestListView()
        {
            InitializeComponent();
        }
    }
}
