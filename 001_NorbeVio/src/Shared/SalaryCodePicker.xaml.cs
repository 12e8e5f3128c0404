/*
 * Sets up a ListItemPicker for salary codes entirely in code. Its items, its selection, its field
 * descriptors and its visible, invalid and enabled states all come from binding paths resolved
 * against the binding context.
 */
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form;

namespace NorbeVio.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class SalaryCodePicker : ListItemPicker
    {
        public SalaryCodePicker()
        {
            this.PickerName = "SalaryCodePicker";
            this.Label = SharedStrings.HoursAndCost_CostElement;
            this.SetBinding(ItemsSourceProperty, new Binding("SalaryCodes"));
            // TwoWay binding: choosing an item in the picker writes back to
            // SelectedSalaryCode.Value.
            this.SetBinding(SelectedItemProperty, new Binding("SelectedSalaryCode.Value", BindingMode.TwoWay));
            // Each item's shown text comes from its DisplayName property.
            this.ItemDisplayBinding = new Binding("DisplayName");
            this.IconSource = Forms.HoursAndCosts;
            // Text shown while no salary code is selected.
            this.Placeholder = SharedStrings.Common_OptionNone;
            this.SetBinding(FieldDescriptorsProperty, new Binding("SalaryCodeFieldDescriptors"));
            // Visibility, invalid marking and enablement are all driven by the context's IsSC*
            // properties rather than set here.
            this.SetBinding(IsVisibleProperty, new Binding("IsSCVisible"));
            this.SetBinding(IsInvalidProperty, new Binding("IsSCInvalid"));
            this.SetBinding(IsEnabledProperty, new Binding("IsSCEnabled"));
        }
    }
}
