/*
 * Builds the DataTemplates for the info, pricing, rate and cost-related rows of the
 * hours-and-costs form, each creating a Xamarin.Forms control whose properties are bound by path
 * to the row's binding context. Each factory method returns a template whose lambda runs every
 * time the template is instantiated, so each row gets its own fresh control. Fixed labels, limits
 * and styles are set directly, while text, values, enabled state and invalid flags come from
 * bindings. FindStaticResource provides the button style lookup used by the order description
 * template.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Enums;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	public partial class HoursAndCostDetailsView : AbsoluteLayout
	{
		private DataTemplate CreateInfoTextEditorTemplate()
		{
			// Binding paths are plain strings resolved at runtime against the created view's
			// BindingContext, so a renamed view model property only breaks the binding quietly and
			// no error is raised.
			return new DataTemplate(() =>
			{
				var editor = new MultilineTextEditor();
				editor.SetBinding(MultilineTextEditor.LabelProperty, new Binding("InfoTextLabel"));
				editor.SetValue(MultilineTextEditor.MaxLengthProperty, MaxLength.Info);
				// TwoWay lets typed text flow back into InfoText, unlike the label and flags,
				// which are only read.
				editor.SetBinding(MultilineTextEditor.TextProperty, new Binding("InfoText", BindingMode.TwoWay));
				editor.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
				editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				editor.SetBinding(MultilineTextEditor.IsInvalidProperty, new Binding("IsInfoTextInvalid"));
				editor.SetValue(MultilineTextEditor.DictionaryTypeProperty, DictionaryType.HoursAndCosts);
				editor.SetBinding(MultilineTextEditor.DictionarySupportProperty, new Binding("DictionarySupport"));
				return editor;
			});
		}

		private DataTemplate CreateOrderDescriptionButtonTemplate()
		{
			return new DataTemplate(() =>
			{
				var button = new CustomButton();
				button.SetValue(CustomButton.TextProperty, SharedStrings.HoursAndCost_CreateOrderDescription);
				// The style is looked up each time a button is created, not when the template is
				// built.
				button.Style = (Style)FindStaticResource("BaseButton");
				button.SetBinding(CustomButton.CommandProperty, new Binding("CreateOrderDescriptionCommand"));
				button.SetBinding(CustomButton.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				return button;
			});
		}

		private DataTemplate CreatePricingInfoTemplate()
		{
			return new DataTemplate(() => new PricingInfo());
		}

		private DataTemplate CreateSeparatorLineTemplate()
		{
			return new DataTemplate(() => new SeparatorLine());
		}

		private DataTemplate CreateRateEditorTemplate()
		{
			return new DataTemplate(() =>
			{
				var editor = new DoubleEditor();
				editor.SetValue(ValueEditor.TextProperty, SharedStrings.HoursAndCost_Rate);
				editor.SetBinding(ValueEditor.ValueProperty, new Binding("Rate", BindingMode.TwoWay));
				// Minimum 0 with IsMinEqualityAllowed false puts 0 itself outside the allowed
				// range, so only rates above 0 are in range, up to the bound RateMaxValue.
				editor.SetValue(ValueEditor.MinValueProperty, 0d);
				editor.SetValue(ValueEditor.IsMinEqualityAllowedProperty, false);
				editor.SetBinding(ValueEditor.MaxValueProperty, new Binding("RateMaxValue"));
				editor.SetBinding(ValueEditor.IsInvalidProperty, new Binding("IsRateInvalid"));
				editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledGeneral"));
				return editor;
			});
		}

		private DataTemplate CreateOtherCostsButtonTemplate()
		{
			return new DataTemplate(() =>
			{
				var button = new SubformButton();
				button.SetValue(SubformButton.TitleProperty, SharedStrings.HoursAndCost_OtherCosts);
				// Title is a fixed string, while the text shows the other-costs sum supplied by
				// the view model.
				button.SetBinding(SubformButton.TextProperty, new Binding("OtherCostSumAmountText"));
				button.SetBinding(SubformButton.CommandProperty, new Binding("OpenOtherCostsSublayoutCommand"));
				return button;
			});
		}

		private DataTemplate CreateDriversLogButtonTemplate()
		{
			return new DataTemplate(() =>
			{
				var button = new SubformButton();
				button.SetValue(SubformButton.TextProperty, SharedStrings.HoursAndCost_DriversLog);
				button.SetBinding(SubformButton.CommandProperty, new Binding("OpenDriverLogSublayout"));
				button.SetBinding(SubformButton.IsInvalidProperty, new Binding("IsDriverLogInvalid"));
				return button;
			});
		}

		private object FindStaticResource(string key)
		{
			// The view's own dictionary is checked first, so a key defined there takes precedence
			// over the application-wide one.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			// The ResourceDictionary indexer throws KeyNotFoundException when the key is absent
			// here too.
			return Application.Current.Resources[key];
		}
	}
}
