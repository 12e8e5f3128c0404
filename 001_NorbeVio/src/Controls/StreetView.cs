using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Street-level panorama of Position, drawn by the platform renderer.
    /// </summary>
    public class StreetView : View
    {
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(StreetView), default(Position));

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }
}
