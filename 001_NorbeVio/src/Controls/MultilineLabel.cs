/*
 * Label subclass adding a bindable integer MaxLines property, defaulting to 0 and stored through
 * GetValue and SetValue.
 */
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public class MultilineLabel : Label
    {
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(MultilineLabel), 0);

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }
    }
}
