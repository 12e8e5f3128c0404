/*
 * A colored, rounded badge that sizes its own width from its text. Changing Text or IsOverlapped
 * reaches OnPropertyChanged, which recomputes WidthRequest from the text length and the label's
 * font size. IsOverlapped also sets the label's right margin first. A height change re-raises the
 * CornerRadius notification so bindings read it again.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorIndicator : AbsoluteLayout
    {
        private const int AdditionalButtonWidth = 17;
        private const double TextHeightToWidthCoefficient = 0.6;

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
           nameof(Text), typeof(string), typeof(ColorIndicator), string.Empty, propertyChanged: null);

        public static readonly BindableProperty IsOverlappedProperty = BindableProperty.Create(
            nameof(IsOverlapped), typeof(bool), typeof(ColorIndicator), false, propertyChanged: null);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(ColorIndicator), default(Color), propertyChanged: null);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsOverlapped
        {
            get { return (bool)GetValue(IsOverlappedProperty); }
            set { SetValue(IsOverlappedProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Fixed at 9 whatever the height, so the height notification only makes bindings re-read
        /// the same value.
        /// </summary>
        public double CornerRadius => 9d;

        public ColorIndicator()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == HeightProperty.PropertyName)
            {
                OnPropertyChanged(nameof(CornerRadius));
            }
            else if (propertyName == TextProperty.PropertyName)
            {
                SetWidth();
            }
            else if (propertyName == IsOverlappedProperty.PropertyName)
            {
                SetPadding();
                SetWidth();
            }
        }

        private void SetPadding()
        {
            const int offset = 4;

            // Overlapped badges shift the label 4 units away from the right edge, and the -1 top
            // margin nudges it up.
            int rigthMarginValue = IsOverlapped ? offset : 0;
            IndicatorLabel.Margin = new Thickness(0, -1, rigthMarginValue, 0);
        }

        private void SetWidth()
        {
            // With null text the previous WidthRequest stays in place.
            if (Text == null)
                return;

            // Approximates text width as length × font size × 0.6 plus 17. For example, "12" at
            // font size 14 gives 2×14×0.6 + 17 = 33.8.
            double width = (Text.Length * IndicatorLabel.FontSize * TextHeightToWidthCoefficient) + AdditionalButtonWidth;
            // MinimumWidthRequest acts as a floor, so short or empty text never shrinks the badge
            // below it.
            WidthRequest = Math.Max(width, MinimumWidthRequest);
        }
    }
}
