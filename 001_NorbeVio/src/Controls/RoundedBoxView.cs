using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Box view whose corners the platform renderer rounds by CornerRadius.
    /// </summary>
    public class RoundedBoxView : BoxView
    {
        public static readonly new BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(RoundedBoxView), 0d);

        public new double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
