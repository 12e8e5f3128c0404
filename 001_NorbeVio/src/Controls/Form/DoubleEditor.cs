/*
 * A value editor preset to the double picker mode.
 */
using NorbeVio.Controls.Form.ValuePicker;

namespace NorbeVio.Controls.Form
{
    public class DoubleEditor : ValueEditor
    {
        public DoubleEditor()
        {
            Mode = ValuePickerMode.Double;
        }
    }
}
