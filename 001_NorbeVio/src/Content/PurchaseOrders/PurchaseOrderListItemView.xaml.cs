/*
 * Code-behind for a Grid whose layout is defined in XAML, compiled at build time.
 */
namespace NorbeVio.Content.PurchaseOrders
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderListItemView : global::Xamarin.Forms.Grid
    {
        public PurchaseOrderListItemView()
        {
            // The generated partial supplies this call, which builds the XAML-declared children;
            // without it the grid stays empty.
            this.InitializeComponent();
        }
    }
}
