/*
 * Code-behind for a Xamarin.Forms StackLayout whose children are declared in build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitMainView : StackLayout
    {
        public DocumentCircuitMainView()
        {
            // Creates the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
