/*
 * Lays out a small icon and a label in a horizontal stack inside padding. The label binds to Text.
 * Icon changes go through UpdateIcon, which also hides the icon while the string is empty.
 */
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// One-line status strip under a list or form: an optional icon and a text.
    /// </summary>
    public class StatusBar : ContentView
    {
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(StatusBar));

        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(StatusBar), null,
            propertyChanged: (bindable, oldValue, newValue) => ((StatusBar)bindable).UpdateIcon());

        private readonly SvgCachedImage _icon;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public StatusBar()
        {
            // 8 units of padding left and right, 4 above and below.
            Padding = new Thickness(8, 4);
            // The background comes from the app resource only when an application exists and the
            // entry is a Color; otherwise the default stays. The resource is read once, at
            // construction.
            if (Application.Current?.Resources.TryGetValue("StatusGrayBackgroundColor", out var color) == true && color is Color background)
                BackgroundColor = background;

            // Fixed at 16 by 16 and hidden until a non-empty Icon arrives.
            _icon = new SvgCachedImage { WidthRequest = 16, HeightRequest = 16, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            // FillAndExpand gives the label all the width left after the icon.
            var label = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, Children = { _icon, label } };
        }

        private void UpdateIcon()
        {
            _icon.Source = string.IsNullOrEmpty(Icon) ? null : (ImageSource)SvgConverter.ConvertFromInvariantString(Icon);
            _icon.IsVisible = !string.IsNullOrEmpty(Icon);
        }
    }
}
