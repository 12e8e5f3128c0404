/*
 * Settings that ValuePickerViewModel reads when it initialises: the mode, both bounds and whether
 * each one is inclusive, the title, the start value, and optionally the increment buttons and
 * their default index.
 */
namespace NorbeVio.Controls.Form.ValuePicker
{
	public class ValuePickerConfig
	{
		public double MinValue { get; set; }
		public bool IsMinEqualityAllowed { get; set; }
		public double MaxValue { get; set; }
		public bool IsMaxEqualityAllowed { get; set; }
		public string Title { get; set; }
		public double? Value { get; set; }
		public int? DefaultIncrementButtonIndex { get; set; }
		public ValuePickerButtonSet? IncrementButtons { get; set; }
		public ValuePickerMode Mode { get; set; }
	}
}
