/*
 * Code-behind for a Grid-based checklist list item view, whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistListItemView : Grid
    {
        public ChecklistListItemView()
        {
            // Builds the child elements declared in the XAML.
            InitializeComponent();
        }
    }
}
