/*
 * Code-behind for a view whose handlers open a regulation picker and a standard picker, and reset
 * each picker's selection to null whenever that selection changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChecklistItemConformityView : ContentView
    {
        public ChecklistItemConformityView()
        {
            // Builds the XAML tree, which creates the two picker fields that the handlers below
            // use.
            InitializeComponent();
        }

        private void ShowRegulationPicker(object sender, EventArgs e)
        {
            RegulationListItemPicker.OpenPicker();  
        }

        private void ShowStandardListPicker(object sender, EventArgs e)
        {
            StandardListItemPicker.OpenPicker();
        }

        private void StandardListItemPicker_OnSelectionChanged(object sender, EventArgs e)
        {
            // After every selection change, the picker is left with no selected item.
            StandardListItemPicker.SelectedItem = null;
        }

        private void RegulationListItemPicker_OnSelectionChanged(object sender, EventArgs e)
        {
            RegulationListItemPicker.SelectedItem = null;
        }
    }
}
