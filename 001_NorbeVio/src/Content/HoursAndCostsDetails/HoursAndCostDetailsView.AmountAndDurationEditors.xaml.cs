/*
 * Builds the editors and label for amount and travel duration, binding each one by property name
 * to the view's binding context. The two amount editors share bindings for text, two-way value and
 * enabled state, but differ in their increment buttons. The two travel duration editors take their
 * whole setup from one shared configuration method. Style lookups look in the view's resources
 * first, then in the application's.
 */
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Converters;
using NorbeVio.Resource.LocalizedStrings;
using SkiaSharp;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	public partial class HoursAndCostDetailsView : AbsoluteLayout
	{
		private View CreateAmountDoubleEditor()
		{
			var editor = new DoubleEditor();
			editor.SetBinding(ValueEditor.TextProperty, "AmountText");
			editor.SetBinding(ValueEditor.IncrementButtonsProperty, "AmountNumericButtonSet");
			editor.SetBinding(ValueEditor.ValueProperty, "Amount", BindingMode.TwoWay);
			editor.SetBinding(VisualElement.IsEnabledProperty, "IsAmountEnabled");
			return editor;
		}

		private View CreateAmountTimeEditor()
		{
			var editor = new TimeEditor();
			editor.SetBinding(ValueEditor.TextProperty, "AmountText");
			editor.SetBinding(ValueEditor.ValueProperty, "Amount", BindingMode.TwoWay);
			// The time editor gets a fixed button set, where the double editor binds its buttons
			// from the context.
			editor.SetValue(ValueEditor.IncrementButtonsProperty, ValuePickerButtonSet.WorkHoursTime);
			editor.SetBinding(VisualElement.IsEnabledProperty, "IsAmountEnabled");
			return editor;
		}

		private View CreateTravelDurationDoubleEditor()
		{
			var editor = new DoubleEditor();
			ConfigureTravelDurationEditor(editor);
			return editor;
		}

		private View CreateTravelDurationTimeEditor()
		{
			var editor = new TimeEditor();
			ConfigureTravelDurationEditor(editor);
			return editor;
		}

		/// <summary>
		/// The parameter is a BindableObject so that both the DoubleEditor and the TimeEditor can
		/// share this setup. The caption is a fixed localized string, not a binding.
		/// </summary>
		private void ConfigureTravelDurationEditor(BindableObject editor)
		{
			editor.SetValue(ValueEditor.TextProperty, SharedStrings.HoursAndCost_Duration);
			editor.SetBinding(VisualElement.IsEnabledProperty, "IsEnabledGeneral");
			editor.SetBinding(ValueEditor.ValueProperty, "TravelDuration", BindingMode.TwoWay);
			editor.SetBinding(ValueEditor.RightIconSourceProperty, "CalculateDistanceIconSource");
			editor.SetValue(ValueEditor.RightIconStyleProperty, GetStaticStyle("MediumIconSizeStyle"));
			editor.SetBinding(ValueEditor.RightIconCommandProperty, "OpenCalculateDistanceScreenCommand");
			editor.SetValue(ValueEditor.IsExpandIconVisibleProperty, false);
		}

		private View CreateDistanceLabel()
		{
			var label = new SimpleLabel();
			label.SetValue(SimpleLabel.LabelProperty, SharedStrings.HoursAndCost_Distance);
			label.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(8d, 8d, 0d, 0d));
			return label;
		}

		/// <summary>
		/// The application dictionary is used when the view has no resources or no entry for the
		/// key. The direct cast assumes that the entry found is a Style.
		/// </summary>
		private Style GetStaticStyle(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}
	}
}
