/*
 * Code-behind for an AbsoluteLayout whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DescriptionDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescriptionDetailsView : AbsoluteLayout
    {
        public DescriptionDetailsView()
        {
            // Loads the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
