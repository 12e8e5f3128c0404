/*
 * Code-behind for a Xamarin.Forms view whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Invoice {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDetailsView : ContentView {
        public InvoiceDetailsView() {
            // Loads the XAML layout; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
