/*
 * Code-behind for a StackLayout whose child views come from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.RejectOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectOrderView : StackLayout
    {
        public RejectOrderView()
        {
            // Without this call, the child views declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
