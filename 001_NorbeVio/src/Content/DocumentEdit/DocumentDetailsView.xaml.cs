/*
 * Code-behind for a StackLayout whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentDetailsView : StackLayout
    {
        public DocumentDetailsView()
        {
            // Builds the XAML-declared children; named elements are unavailable until this runs.
            InitializeComponent();
        }
    }
}
