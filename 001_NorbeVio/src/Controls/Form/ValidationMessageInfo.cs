/*
 * Shows Message as a small red label inside padding; the label is the view's only content and is
 * built once, in the constructor.
 */
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Line under a form field telling why its value is not valid.
    /// </summary>
    public class ValidationMessageInfo : ContentView
    {
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(ValidationMessageInfo));

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public ValidationMessageInfo()
        {
            Padding = new Thickness(16, 4);
            var label = new Label { FontSize = 12, TextColor = Color.FromHex("#D32F2F") };
            // Binding to this control rather than to the binding context keeps the label tied to
            // Message whatever context the page sets.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Message), source: this));
            Content = label;
        }
    }
}
