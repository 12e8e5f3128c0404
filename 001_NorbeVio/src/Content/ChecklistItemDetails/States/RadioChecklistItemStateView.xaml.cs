/*
 * A compiled XAML view that specializes RepeaterView for ChecklistRadioButtonModel items.
 */
using NorbeVio.Controls;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioChecklistItemStateView : RepeaterView<ChecklistRadioButtonModel>
    {
        public RadioChecklistItemStateView()
        {
            // Loads the XAML markup; without this call the view's declared content is never built.
            InitializeComponent();
        }
    }
}
