/*
 * Builds the data templates for the travel and salary fields of the hours and cost details view.
 * Each static method returns a DataTemplate whose factory makes a new control every time the
 * template is applied. Captions, icons and placeholders are set once as fixed values. Everything
 * else is bound by property name to the binding context the control receives. Several templates
 * bind IsEnabledGeneral, so that one view model property enables or disables those fields
 * together.
 */
using System.ComponentModel;
using NorbeVio.Controls.Form;
using NorbeVio.Core;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;
using AbsoluteLayout = Xamarin.Forms.AbsoluteLayout;
using Binding = Xamarin.Forms.Binding;
using BindingMode = Xamarin.Forms.BindingMode;
using DataTemplate = Xamarin.Forms.DataTemplate;
using Layout = Xamarin.Forms.Layout;
using Thickness = Xamarin.Forms.Thickness;
using ValueEditor = NorbeVio.Controls.Form.ValuePicker.ValueEditor;
using VisualElement = Xamarin.Forms.VisualElement;


namespace NorbeVio.Content.HoursAndCostsDetails
{
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
        private bool _footerAdded;

        #region D. Data Templates

        private static DataTemplate CreateTravelTimeLabelTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new SimpleLabel();
                // The caption is read once, when the template builds the label, so after a
                // language change only newly created labels show the new text. The same applies to
                // the fixed labels and placeholders in the other templates.
                label.SetValue(SimpleLabel.LabelProperty, SharedStrings.HoursAndCost_TravelTime);
                // Thickness takes left, top, right and bottom, so this indents the caption 8 units
                // from the left and top only.
                label.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(8d, 8d, 0d, 0d));
                return label;
            });
        }

        private static DataTemplate CreateSalaryCodePickerTemplate()
        {
            return new DataTemplate(() =>
            {
                var picker = new ListItemPicker();
                // The salary code picker is the only template here that gives its picker a fixed
                // name.
                picker.SetValue(ListItemPicker.PickerNameProperty, "SalaryCodePicker");
                picker.SetValue(CustomPicker.LabelProperty, SharedStrings.HoursAndCost_CostElement);
                picker.SetValue(CustomPicker.IconSourceProperty, Forms.HoursAndCosts);
                picker.SetValue(CustomPicker.PlaceholderProperty, SharedStrings.Common_OptionNone);
                picker.SetBinding(CustomPicker.IsInvalidProperty, new Binding("IsSalaryInvalid"));
                picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
                picker.SetBinding(ListItemPicker.FieldDescriptorsProperty, new Binding("SalaryCodeFieldDescriptors"));
                // This picker gets two item bindings, Name through ItemNameBinding and DisplayName
                // through ItemDisplayBinding, and both are resolved against each item of
                // SalaryCodes rather than the view model.
                picker.ItemNameBinding = new Binding("Name");
                picker.SetBinding(ListItemPicker.ItemsSourceProperty, new Binding("SalaryCodes"));
                // TwoWay writes the user's choice back to SelectedSalaryCode, while the other
                // bindings keep the property's default mode. A path the binding context lacks
                // leaves its target at the default value instead of throwing.
                picker.SetBinding(ListItemPicker.SelectedItemProperty, new Binding("SelectedSalaryCode", BindingMode.TwoWay));
                picker.ItemDisplayBinding = new Binding("DisplayName");
                return picker;
            });
        }

        private static DataTemplate CreateIncomeCategoryPickerTemplate()
        {
            return new DataTemplate(() =>
            {
                // This picker follows the salary code picker but sets no picker name, field
                // descriptors or item name binding, and its placeholder is Unknown rather than the
                // none option.
                var picker = new ListItemPicker();
                picker.SetValue(CustomPicker.LabelProperty, SharedStrings.HoursAndCost_IncomeCategory);
                picker.SetValue(CustomPicker.IconSourceProperty, Forms.IncomeCategory);
                picker.SetBinding(ListItemPicker.ItemsSourceProperty, new Binding("IncomeCategories"));
                picker.SetBinding(ListItemPicker.SelectedItemProperty, new Binding("SelectedIncomeCategory", BindingMode.TwoWay));
                picker.ItemDisplayBinding = new Binding("DisplayName");
                picker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
                picker.SetValue(CustomPicker.PlaceholderProperty, SharedStrings.Unknown);
                picker.SetBinding(CustomPicker.IsInvalidProperty, new Binding("IsIncomeCategoryInvalid"));
                return picker;
            });
        }

        private static DataTemplate CreateTravelDateEditorTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new DateEditor();
                editor.SetValue(DateEditor.LabelProperty, SharedStrings.Common_Date);
                editor.SetBinding(DateEditor.DateProperty, new Binding("TravelDate"));
                // IsEnabled is fixed to false rather than bound, so TravelDate is shown but not
                // editable here, unlike the fields that follow IsEnabledGeneral.
                editor.SetValue(VisualElement.IsEnabledProperty, false);
                editor.SetValue(DateEditor.IsNullableProperty, false);
                return editor;
            });
        }

        private static DataTemplate CreateStartKmEditorTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new LongEditor();
                editor.SetValue(ValueEditor.TextProperty, SharedStrings.HoursAndCost_ReadingStart);
                // The odometer readings use LongEditor with a TwoWay binding, so a typed value is
                // written back to StartKm or StopKm.
                editor.SetBinding(ValueEditor.ValueProperty, new Binding("StartKm", BindingMode.TwoWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
                return editor;
            });
        }

        private static DataTemplate CreateStopKmEditorTemplate()
        {
            return new DataTemplate(() =>
            {
                var editor = new LongEditor();
                editor.SetValue(ValueEditor.TextProperty, SharedStrings.HoursAndCost_ReadingStop);
                editor.SetBinding(ValueEditor.ValueProperty, new Binding("StopKm", BindingMode.TwoWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
                // Only the stop reading binds an invalid flag, so IsStopKmInvalid alone decides
                // whether either reading is marked.
                editor.SetBinding(ValueEditor.IsInvalidProperty, new Binding("IsStopKmInvalid"));
                return editor;
            });
        }

        #endregion
    }
}
