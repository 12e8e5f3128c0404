/*
 * Code-behind for an AbsoluteLayout whose child views are declared in its compiled XAML.
 */
using NorbeVio.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [BackgroundColorForIPhoneX("OrangeBackgroundColor")]
    public partial class SyncView : AbsoluteLayout
    {
        public SyncView()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
