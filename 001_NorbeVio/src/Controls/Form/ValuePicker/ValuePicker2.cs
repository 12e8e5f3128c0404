/*
 * Value picker modes numbered 0 to 3, a delegate for the init-finished event, and button set ids.
 * The button set ids are explicit and not consecutive: 1, 10, 11, 20, 22 and 30.
 */
using System;

namespace NorbeVio.Controls.Form.ValuePicker
{
    public enum ValuePickerMode
	{
		Time = 0,
		Number = 1,
		Double = 2,
		NumericWithUnits = 3
	}

	public delegate void OnInitFinishedHandler(object sender, EventArgs e);

	public enum ValuePickerButtonSet
    {
        DefaultLong = 1,
        DefaultDouble = 10,
        MaterialQuantity = 11,
        WorkHoursTime = 20,
        WorkHoursAmount = 22,
        StartStopHoursTime = 30
    }
}
