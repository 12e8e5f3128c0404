/*
 * SetCommand fills this in and passes it to ResultCallback.
 */
namespace NorbeVio.Controls.Form.ValuePicker
{
	public class ValuePickerResult
	{
		public bool Successed { get; set; }
		public double Value { get; set; }
	}
}
