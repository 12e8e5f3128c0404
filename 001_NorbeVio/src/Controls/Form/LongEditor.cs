namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// An value editor that is used with for inputting long type.
    /// This class is a subclass of ValueEditor with Mode set to ValuePickerMode.Number.
    /// </summary>
    public class LongEditor : ValuePicker.ValueEditor
    {
        public LongEditor()
        {
            // Fixes the editor to number input mode.
            Mode = ValuePicker.ValuePickerMode.Number;
        }
    }
}
