/*
 * Code-behind for a Grid view whose content is declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentGridItemView : Grid
    {
        public DocumentGridItemView()
        {
            // Builds the XAML-declared children; without this call the grid stays empty.
            InitializeComponent ();
        }
    }
}
