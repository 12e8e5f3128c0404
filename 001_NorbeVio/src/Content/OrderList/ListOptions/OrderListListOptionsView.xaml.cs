/*
 * Code-behind for a Grid-based view whose layout is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderList.ListOptions {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderListListOptionsView : Grid {
        public OrderListListOptionsView() {
            // Builds the XAML-declared children; without it the grid stays empty.
            this.InitializeComponent();
        }
    }
}
