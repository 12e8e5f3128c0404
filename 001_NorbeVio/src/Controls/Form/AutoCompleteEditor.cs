/*
 * Subclasses the Syncfusion autocomplete control without adding any behavior of its own.
 */
using Syncfusion.SfAutoComplete.XForms;

namespace NorbeVio.Controls.Form
{
    public class AutoCompleteEditor : SfAutoComplete
    {
        public AutoCompleteEditor():base()
        {
        }
    }
}
