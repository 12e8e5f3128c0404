/*
 * Radio-button model that pairs a display text with an optional DeliveryNoteType tag, passing both
 * straight to the generic base.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Controls;

namespace NorbeVio.Wizards.DeliveryNoteWizard
{
    public class DeliveryNoteTypeRadioButtonModel : RadioButtonExModel<DeliveryNoteType>
    {
        public DeliveryNoteTypeRadioButtonModel(string text) : base(text)
        {
        }

        public DeliveryNoteTypeRadioButtonModel(string text, DeliveryNoteType tag) : base(text, tag)
        {
        }
    }
}
