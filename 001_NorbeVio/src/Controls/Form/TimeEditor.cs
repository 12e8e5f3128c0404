/*
 * A value editor that is preset to pick times.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls.Form.ValuePicker;

namespace NorbeVio.Controls.Form
{
	public class TimeEditor : ValueEditor
	{
		public TimeEditor()
		{
			// Set in the constructor, so each new editor starts in time mode.
			this.Mode = ValuePickerMode.Time;
		}
	}
}
