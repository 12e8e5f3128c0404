/*
 * Radio-button option with an integer tag, passing its text and tag unchanged to the base model.
 */
using NorbeVio.Controls;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class CalculateDistanceOptionViewModel : RadioButtonExModel<int>
    {
        public CalculateDistanceOptionViewModel(string text, int tag) : base(text, tag)
        {
        }
    }
}
