/*
 * Builds a grid with four columns and two rows. The image spans both rows in the first column, the
 * title and value text stack in the second column, and the warning and arrow icons span both rows
 * in the last two columns. Each part's visibility follows its property: Title and Image through
 * property callbacks, and the warning and arrow through bindings to IsInvalid and
 * IsExpandImageVisible. Taps go to OnTapped, which runs Command with a null parameter.
 */
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Form row that opens a sub form: icon, optional title over the value text, a warning icon
    /// while IsInvalid, and an arrow. A tap runs Command while the row is enabled.
    /// </summary>
    public class SubformButton : ContentView
    {
        /// <summary>
        /// One converter shared by all rows turns image strings into image sources, the fixed
        /// warning and arrow icons included.
        /// </summary>
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SubformButton));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SubformButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SubformButton)bindable)._titleLabel.IsVisible = !string.IsNullOrEmpty((string)newValue));

        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(SubformButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SubformButton)bindable).UpdateImage());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SubformButton));

        /// <summary>
        /// False by default, which keeps the warning icon hidden.
        /// </summary>
        public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(SubformButton), false);

        /// <summary>
        /// True by default, so the arrow shows unless it is turned off.
        /// </summary>
        public static readonly BindableProperty IsExpandImageVisibleProperty = BindableProperty.Create(nameof(IsExpandImageVisible), typeof(bool), typeof(SubformButton), true);

        private readonly SvgCachedImage _image;
        private readonly Label _titleLabel;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool IsInvalid
        {
            get => (bool)GetValue(IsInvalidProperty);
            set => SetValue(IsInvalidProperty, value);
        }

        public bool IsExpandImageVisible
        {
            get => (bool)GetValue(IsExpandImageVisibleProperty);
            set => SetValue(IsExpandImageVisibleProperty, value);
        }

        public SubformButton()
        {
            // Padding of 16 by 8 and a 56 minimum height set each row's base size.
            Padding = new Thickness(16, 8);
            MinimumHeightRequest = 56;

            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0, VerticalOptions = LayoutOptions.Center };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The star width lets the text column take the room left over by the three Auto
            // columns.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Starts hidden; UpdateImage shows it once Image is non-empty. The right margin of 8
            // separates it from the text.
            _image = new SvgCachedImage { WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(0, 0, 8, 0), VerticalOptions = LayoutOptions.Center, IsVisible = false };
            Grid.SetRowSpan(_image, 2);
            grid.Children.Add(_image, 0, 0);

            // Small title above the value text, hidden until the Title callback finds text.
            _titleLabel = new Label { FontSize = 12, IsVisible = false };
            _titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            grid.Children.Add(_titleLabel, 1, 0);

            // Long values are cut at the end instead of wrapping.
            var textLabel = new Label { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center };
            textLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            grid.Children.Add(textLabel, 1, 1);

            // The warning icon's source is set once here; only its visibility changes later.
            var warning = new SvgCachedImage
            {
                WidthRequest = 16, HeightRequest = 16, Margin = new Thickness(8, 0, 0, 0), VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)SvgConverter.ConvertFromInvariantString(NorbeVio.Resource.Graphics.Controls.ValidationWarning)
            };
            warning.SetBinding(IsVisibleProperty, new Binding(nameof(IsInvalid), source: this));
            Grid.SetRowSpan(warning, 2);
            grid.Children.Add(warning, 2, 0);

            // The arrow's source is also fixed at construction; IsExpandImageVisible only toggles
            // whether it shows.
            var arrow = new SvgCachedImage
            {
                WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(8, 0, 0, 0), VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)SvgConverter.ConvertFromInvariantString(NorbeVio.Resource.Graphics.Controls.PopupArrow)
            };
            arrow.SetBinding(IsVisibleProperty, new Binding(nameof(IsExpandImageVisible), source: this));
            Grid.SetRowSpan(arrow, 2);
            grid.Children.Add(arrow, 3, 0);

            Content = grid;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        public void OnTapped()
        {
            // Command gets null as its parameter, because the row has no CommandParameter. A
            // disabled row, or a command whose CanExecute refuses, ignores the tap.
            if (IsEnabled && Command?.CanExecute(null) == true)
                Command.Execute(null);
        }

        private void UpdateImage()
        {
            // An empty Image clears the source and hides the image, so the Auto first column
            // shrinks and the text moves left.
            _image.Source = string.IsNullOrEmpty(Image) ? null : (ImageSource)SvgConverter.ConvertFromInvariantString(Image);
            _image.IsVisible = !string.IsNullOrEmpty(Image);
        }
    }
}
