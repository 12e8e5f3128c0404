/*
 * Builds the row templates for an hours-and-costs details form. Each factory returns a
 * DataTemplate whose lambda creates a new control every time the template is used. Each control
 * binds by property name to whatever binding context the template's item carries. Date validity
 * flows back from the editor to that context, and employee selections are two-way. The other bound
 * values flow one way into the controls. The single-employee and multiple-employee templates share
 * the same item bindings but write their choice to different properties.
 */
using NorbeVio.Controls.Form;
using System.Linq;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Converters;
using NorbeVio.Services;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Plugin.Calendars.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.HoursAndCostsDetails {
	public partial class HoursAndCostDetailsView: AbsoluteLayout {

		/// <summary>
		/// Shows the selected order as a button that is fixed as disabled, so the order can be seen
		/// in this form but not changed from it.
		/// </summary>
		private DataTemplate CreateOrderTemplate() {
			return new DataTemplate(() => {
				var orderButton = new SubformButton();
				orderButton.SetBinding(SubformButton.TextProperty, new Binding("SelectedOrderName"));
				orderButton.SetValue(SubformButton.ImageProperty, Graphics.Forms.Order);
				orderButton.SetValue(SubformButton.IsEnabledProperty, false);
				return orderButton;
			});
		}

		/// <summary>
		/// Creates a date-only, non-nullable editor whose allowed range comes from the bound
		/// minimum and maximum dates.
		/// </summary>
		private DataTemplate CreateDateTemplate() {
			return new DataTemplate(() => {
				var dateEditor = new DateEditor();
				dateEditor.SetBinding(DateEditor.DateProperty, new Binding("Date"));
				dateEditor.SetValue(DateEditor.IsTimeSupportedProperty, false);
				dateEditor.SetValue(DateEditor.IsNullableProperty, false);
				dateEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				dateEditor.SetBinding(DateEditor.WarningPredicateProperty, new Binding("DateWarningLogic"));
				dateEditor.SetBinding(DateEditor.MinimumDateProperty, new Binding("DateMinimum"));
				dateEditor.SetBinding(DateEditor.MaximumDateProperty, new Binding("DateMaximum"));
				// Range checking is turned on here, so a date outside DateMinimum..DateMaximum
				// marks the editor invalid instead of being accepted silently.
				dateEditor.SetValue(DateEditor.ValidatesDateRangeProperty, true);
				// OneWayToSource reverses the usual direction: the editor computes its own invalid
				// state and pushes it into IsDateInvalid, so the context can block saving without
				// repeating the range check.
				dateEditor.SetBinding(DateEditor.IsInvalidProperty, new Binding("IsDateInvalid", BindingMode.OneWayToSource));
				return dateEditor;
			});
		}

		/// <summary>
		/// Single-employee picker; with nothing selected it shows the "none" placeholder text.
		/// </summary>
		private DataTemplate CreateEmployeeTemplate() {
			return new DataTemplate(() => {
				var employeePicker = new ListItemPicker();
				employeePicker.SetValue(CustomPicker.LabelProperty, SharedStrings.HoursAndCost_Employee);
				employeePicker.SetValue(CustomPicker.IconSourceProperty, Graphics.Forms.Participant);
				employeePicker.SetValue(CustomPicker.PlaceholderProperty, SharedStrings.Common_OptionNone);
				employeePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				employeePicker.ItemDisplayBinding = new Binding("DisplayName");
				employeePicker.ItemNumberBinding = new Binding("Id");
				employeePicker.ItemNameBinding = new Binding("Name");
				// Filter parameters flow one way only, so changes the picker makes to them are
				// never written back to the context.
				employeePicker.SetBinding(ListItemPicker.FilterPickerParamsExtensionProperty, new Binding("EmployeePickerParamsExtension", BindingMode.OneWay));
				employeePicker.ItemDetailsBinding = new Binding("Department");
				employeePicker.SetBinding(ListItemPicker.TopItemsSourceProperty, new Binding("EmployeeTopItem"));
				// TwoWay lets a choice made in the picker update SelectedEmployee, and lets code
				// that sets SelectedEmployee change what the picker shows.
				employeePicker.SetBinding(ListItemPicker.SelectedItemProperty, new Binding("SelectedEmployee", BindingMode.TwoWay));
				employeePicker.SetBinding(ListItemPicker.ItemsSourceProperty, new Binding("Employees"));
				employeePicker.SetBinding(CustomPicker.IsInvalidProperty, new Binding("ShowEmployeeWarning"));
				return employeePicker;
			});
		}

		/// <summary>
		/// Same employee list, filter and item bindings as the single picker, but it selects into a
		/// collection, hides its label and sets no placeholder.
		/// </summary>
		private DataTemplate CreateMultipleEmployeeTemplate() {
			return new DataTemplate(() => {
				var multipleEmployeePicker = new ListItemPicker();
				// Gives this picker a fixed identifier; the single-employee picker sets none.
				multipleEmployeePicker.StyleId = "MultipleEmployeePicker";
				multipleEmployeePicker.SetValue(CustomPicker.LabelProperty, SharedStrings.Common_Participants);
				multipleEmployeePicker.SetValue(CustomPicker.IconSourceProperty, Graphics.Forms.Participant);
				multipleEmployeePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				multipleEmployeePicker.ItemDisplayBinding = new Binding("DisplayName");
				multipleEmployeePicker.ItemNumberBinding = new Binding("Id");
				multipleEmployeePicker.ItemNameBinding = new Binding("Name");
				multipleEmployeePicker.ItemDetailsBinding = new Binding("Department");
				multipleEmployeePicker.SetValue(ListItemPicker.IsLabelVisibleProperty, false);
				multipleEmployeePicker.SetBinding(ListItemPicker.FilterPickerParamsExtensionProperty, new Binding("EmployeePickerParamsExtension", BindingMode.OneWay));
				multipleEmployeePicker.SetBinding(CustomPicker.IsInvalidProperty, new Binding("IsMultipleEmployeeInvalid"));
				// The selected set is bound TwoWay to SelectedEmployees, so multiple choices
				// replace the single SelectedEmployee used by the other template.
				multipleEmployeePicker.SetBinding(ListItemPicker.SelectedItemsProperty, new Binding("SelectedEmployees", BindingMode.TwoWay));
				multipleEmployeePicker.SetBinding(ListItemPicker.TopItemsSourceProperty, new Binding("EmployeeTopItem"));
				multipleEmployeePicker.SetBinding(ListItemPicker.ItemsSourceProperty, new Binding("Employees"));
				return multipleEmployeePicker;
			});
		}
	}
}
