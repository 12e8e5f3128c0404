/*
 * Defines an AbsoluteLayout view whose XAML is compiled ahead of time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialDetailsOtherView : AbsoluteLayout
    {
        public MaterialDetailsOtherView()
        {
            // Builds the XAML-declared children into this layout.
            InitializeComponent();
        }
    }
}
