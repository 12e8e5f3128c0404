/*
 * Code-behind for a StackLayout whose layout comes from compiled XAML, loaded once by the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderMessageView : StackLayout
    {
        public OrderMessageView()
        {
            InitializeComponent();
        }
    }
}
