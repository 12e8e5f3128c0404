/*
 * Code-behind for an AbsoluteLayout whose content is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialAdditionalInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialAdditionalInfoView : AbsoluteLayout
    {
        public MaterialAdditionalInfoView()
        {
            // Creates the children declared in the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
