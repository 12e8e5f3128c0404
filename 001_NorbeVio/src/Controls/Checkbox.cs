/*
 * Builds a check box from an SVG icon and a label in a horizontal stack. IsChecked, IsEnabled and
 * Text drive what is shown through property-change callbacks that redraw the icon or the label. A
 * tap gesture flips IsChecked, and the new value then flows back through its two-way binding.
 */
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Check box with an optional text to its right; a tap flips IsChecked while enabled.
    /// </summary>
    public class Checkbox : StackLayout
    {
        /// <summary>
        /// One converter shared by every check box turns the icon strings into image sources.
        /// </summary>
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        /// <summary>
        /// Two-way by default, so a toggle from a tap writes back to a bound source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool),
            typeof(Checkbox), false, BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) => ((Checkbox)bindable).UpdateIcon());

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
            typeof(Checkbox), null, propertyChanged: (bindable, value, newValue) => ((Checkbox)bindable).UpdateText());

        /// <summary>
        /// The style goes straight to the icon image, not to the check box itself.
        /// </summary>
        public static readonly BindableProperty ImageStyleProperty = BindableProperty.Create(nameof(ImageStyle), typeof(Style),
            typeof(Checkbox), null, propertyChanged: (bindable, value, newValue) => ((Checkbox)bindable)._icon.Style = (Style)newValue);

        private readonly SvgCachedImage _icon = new SvgCachedImage { VerticalOptions = LayoutOptions.Center };
        private readonly Label _label = new Label { VerticalTextAlignment = TextAlignment.Center, IsVisible = false };

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Style ImageStyle
        {
            get { return (Style)GetValue(ImageStyleProperty); }
            set { SetValue(ImageStyleProperty, value); }
        }

        public Checkbox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(_icon);
            Children.Add(_label);
            // The toggle is ignored while the check box is disabled.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { if (IsEnabled) IsChecked = !IsChecked; }) });
            // Property callbacks do not fire for the default value false, so the first icon is set
            // here.
            UpdateIcon();
        }

        /// <summary>
        /// Refreshes on IsEnabled, so an unchecked box swaps between the blank and disabled-blank
        /// icons.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsEnabled))
                UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Checked wins over the enabled state: a checked box shows the marked icon even when
            // disabled. An unchecked box shows blank when enabled and disabled-blank otherwise.
            var iconData = IsChecked ? Resource.Graphics.Controls.CheckboxMarked
                : IsEnabled ? Resource.Graphics.Controls.CheckboxBlank : Resource.Graphics.Controls.CheckboxBlankDisabled;
            _icon.Source = (ImageSource)SvgConverter.ConvertFromInvariantString(iconData);
        }

        private void UpdateText()
        {
            _label.Text = Text;
            // The label takes no space while Text is null or empty.
            _label.IsVisible = !string.IsNullOrEmpty(Text);
        }
    }
}
