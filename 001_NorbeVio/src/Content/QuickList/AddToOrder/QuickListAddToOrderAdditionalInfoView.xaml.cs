/*
 * Code-behind for an AbsoluteLayout whose contents are declared in XAML and compiled ahead of
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList.AddToOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickListAddToOrderAdditionalInfoView : AbsoluteLayout
    {
        public QuickListAddToOrderAdditionalInfoView()
        {
            // Builds the XAML-declared children; without it the layout stays empty.
            InitializeComponent();
        }
    }
}
