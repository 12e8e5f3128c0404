/*
 * Radio button model tagged with a NextAction value; both constructors only forward to the base.
 */
using NorbeVio.Controls;

namespace NorbeVio.Content.Timer
{
    public class NextActionButtonModel : RadioButtonExModel<NextAction>
    {
        public NextActionButtonModel(string text) : base(text)
        {
        }

        public NextActionButtonModel(string text, NextAction tag) : base(text, tag)
        {
        }
    }
}
