/*
 * Builds two static Xamarin.Forms templates for this view: an info button whose text and command
 * come from its binding context, and a plain equipment picker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Shared;
using NorbeVio.Controls.Form;

namespace NorbeVio.Content.HoursAndCostsDetails
{
	public partial class HoursAndCostDetailsView : AbsoluteLayout
	{
		private static DataTemplate CreateInfoButtonTemplate()
		{
			// The factory runs on each instantiation, so every item gets its own button, bound by
			// property name to that item's context.
			return new DataTemplate(() =>
			{
				var infoButton = new SubformButton();
				infoButton.SetBinding(SubformButton.TextProperty, "InfoButtonText");
				infoButton.SetBinding(SubformButton.CommandProperty, "OpenHoursAndCostsInfo");
				// The icon is set directly rather than bound, so it is the same for every item.
				infoButton.SetValue(SubformButton.ImageProperty, NorbeVio.Resource.Graphics.Forms.Info);
				return infoButton;
			});
		}

		private static DataTemplate CreateEquipmentPickerTemplate()
		{
			return new DataTemplate(() => new EquipmentPicker());
		}
	}
}
