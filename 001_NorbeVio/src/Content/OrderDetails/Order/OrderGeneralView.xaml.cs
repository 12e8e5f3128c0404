/*
 * Code-behind for the order general page; its constructor only loads the compiled XAML layout.
 */
using NorbeVio.Content.OrderDetails.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderDetails.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderGeneralView : AbsoluteLayout
    {
        public OrderGeneralView()
        {
            InitializeComponent();
        }
    }
}
