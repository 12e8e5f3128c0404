/*
 * Radio-button model for trip type choices, holding display text and an optional integer tag.
 */
using NorbeVio.Controls;

namespace NorbeVio.Shared.TripDetails
{
    public class TripTypeButtonViewModel : RadioButtonExModel<int>
    {
        public TripTypeButtonViewModel(string text) : base(text)
        {
        }

        public TripTypeButtonViewModel(string text, int tag) : base(text, tag)
        {
        }
    }
}
