/*
 * A StackLayout whose child views are declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistItemDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionsView : StackLayout
    {
        public InstructionsView()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
