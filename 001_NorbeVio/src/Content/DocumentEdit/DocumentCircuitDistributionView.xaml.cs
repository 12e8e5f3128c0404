/*
 * Code-behind for a StackLayout view whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitDistributionView : StackLayout
    {
        public DocumentCircuitDistributionView()
        {
            // Builds the children declared in the paired XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
