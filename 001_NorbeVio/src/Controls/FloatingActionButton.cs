/*
 * Shows one SVG icon as the content of a view whose background color follows Color. Icon changes
 * go through UpdateIcon, which converts the string to an image source. Taps go to OnClicked, which
 * runs Command with CommandParameter.
 */
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Round action button with an SVG icon on a Color background; a tap runs Command.
    /// </summary>
    public class FloatingActionButton : ContentView
    {
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(FloatingActionButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FloatingActionButton)bindable).UpdateIcon());

        /// <summary>
        /// Writes straight to BackgroundColor. The default Color.Default triggers no callback, so
        /// the background stays unset until Color is given.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FloatingActionButton), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((FloatingActionButton)bindable).BackgroundColor = (Color)newValue);

        /// <summary>
        /// Horizontal shift applied to the icon through a binding; for example, 2 moves the icon
        /// two units right while the button stays put.
        /// </summary>
        public static readonly BindableProperty IconTranslationXProperty = BindableProperty.Create(nameof(IconTranslationX), typeof(double), typeof(FloatingActionButton), 0d);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FloatingActionButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(FloatingActionButton));

        private readonly SvgCachedImage _icon;

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double IconTranslationX
        {
            get => (double)GetValue(IconTranslationXProperty);
            set => SetValue(IconTranslationXProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public FloatingActionButton()
        {
            // The icon size is fixed at 24 by 24, centered in the button.
            _icon = new SvgCachedImage { WidthRequest = 24, HeightRequest = 24, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            _icon.SetBinding(TranslationXProperty, new Binding(nameof(IconTranslationX), source: this));
            Content = _icon;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnClicked) });
        }

        public void OnClicked()
        {
            // A tap does nothing when the button is disabled or the command cannot execute.
            if (IsEnabled && Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }

        private void UpdateIcon()
        {
            // An empty Icon clears the source; the image view stays visible but blank.
            _icon.Source = string.IsNullOrEmpty(Icon) ? null : (ImageSource)SvgConverter.ConvertFromInvariantString(Icon);
        }
    }
}
