/*
 * Immutable pair of display text and icon source for a timer button.
 */
namespace NorbeVio.Content.SimpleTimers.Model
{
    public struct TimerButtonModel
    {
        public string IconSource { get; }
        public string Text { get; }

        public TimerButtonModel(string text, string icon)
        {
            IconSource = icon;
            Text = text;
        }
    }
}
