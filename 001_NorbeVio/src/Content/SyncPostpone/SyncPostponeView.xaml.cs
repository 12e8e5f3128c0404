/*
 * A StackLayout whose children come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SyncPostpone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncPostponeView : StackLayout
    {
        public SyncPostponeView()
        {
            // Loads the children declared in the XAML into this layout.
            InitializeComponent();
        }
    }
}
