/*
 * Composes a button from an SVG image and a label inside a stack layout. The layout's orientation,
 * the label's font and color settings and the image size all follow this control's bindable
 * properties through bindings that use the control itself as source. Text and image changes go
 * through UpdateText and UpdateImage, which also set each child's visibility, so a button with no
 * text or no image shows only the other part. Taps go to OnClicked, and the public Touches methods
 * scale the button for press feedback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using NorbeVio.Converters;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Button made of an optional SVG icon and a text. A tap (or the platform's touch end inside
    /// the button) runs BeforeClickCommand, raises Clicked and then runs Command. While touched,
    /// the button shrinks to AnimationScaleFactor.
    /// </summary>
    public class CustomButton : ContentView
    {
        /// <summary>
        /// One converter shared by all buttons turns image strings into ImageSource values.
        /// </summary>
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomButton)bindable).UpdateText());

        /// <summary>
        /// Changing TextType re-runs UpdateText, so the shown casing follows it at once.
        /// </summary>
        public static readonly BindableProperty TextTypeProperty = BindableProperty.Create(nameof(TextType), typeof(CustomButtonTextType), typeof(CustomButton), CustomButtonTextType.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomButton)bindable).UpdateText());

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CustomButton), Color.Default);

        /// <summary>
        /// Default of 14 reaches the label through a binding made in the constructor.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomButton), 14d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(CustomButton), FontAttributes.None);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CustomButton));

        /// <summary>
        /// Tail truncation by default, so long text is cut at the end instead of wrapping.
        /// </summary>
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(CustomButton), LineBreakMode.TailTruncation);

        /// <summary>
        /// Image and DisabledImage both re-run UpdateImage, and the choice of which one shows is
        /// made there.
        /// </summary>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomButton)bindable).UpdateImage());

        public static readonly BindableProperty DisabledImageProperty = BindableProperty.Create(nameof(DisabledImage), typeof(string), typeof(CustomButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomButton)bindable).UpdateImage());

        /// <summary>
        /// Width and height default to 24 and reach the image through bindings made in the
        /// constructor.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(CustomButton), 24d);

        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(CustomButton), 24d);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomButton));

        /// <summary>
        /// Runs before Clicked and Command on every accepted tap, with the same CommandParameter.
        /// </summary>
        public static readonly BindableProperty BeforeClickCommandProperty = BindableProperty.Create(nameof(BeforeClickCommand), typeof(ICommand), typeof(CustomButton));

        /// <summary>
        /// Horizontal places the image left of the text; Vertical stacks it above the text.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(CustomButton), StackOrientation.Horizontal);

        private readonly Label _label;
        private readonly SvgCachedImage _image;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public CustomButtonTextType TextType
        {
            get => (CustomButtonTextType)GetValue(TextTypeProperty);
            set => SetValue(TextTypeProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// FontSizeConverter lets XAML give named sizes as well as plain numbers.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string DisabledImage
        {
            get => (string)GetValue(DisabledImageProperty);
            set => SetValue(DisabledImageProperty, value);
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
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

        public ICommand BeforeClickCommand
        {
            get => (ICommand)GetValue(BeforeClickCommandProperty);
            set => SetValue(BeforeClickCommandProperty, value);
        }

        public StackOrientation Orientation
        {
            get => (StackOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Scale the button takes while a finger is on it.
        /// </summary>
        public double AnimationScaleFactor { get; set; } = 0.95;

        /// <summary>
        /// Raised between BeforeClickCommand and Command; handlers receive EventArgs.Empty.
        /// </summary>
        public event EventHandler Clicked;

        public CustomButton()
        {
            // Starts hidden and appears only once UpdateImage resolves a non-empty image string.
            _image = new SvgCachedImage { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, IsVisible = false };
            _image.SetBinding(WidthRequestProperty, new Binding(nameof(ImageWidth), source: this));
            _image.SetBinding(HeightRequestProperty, new Binding(nameof(ImageHeight), source: this));

            // Starts hidden like the image; UpdateText shows it only for non-empty text.
            _label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, IsVisible = false };
            _label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            _label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
            _label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            _label.SetBinding(Label.LineBreakModeProperty, new Binding(nameof(LineBreakMode), source: this));

            // A spacing of 8 separates image and text. When one of them is hidden, the visible
            // child sits alone in the center.
            var layout = new StackLayout { Spacing = 8, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Children = { _image, _label } };
            layout.SetBinding(StackLayout.OrientationProperty, new Binding(nameof(Orientation), source: this));
            Content = layout;

            // A tap calls OnClicked, which applies the IsEnabled and CanExecute checks.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnClicked) });
        }

        /// <summary>
        /// A tap on a disabled button does nothing; a command that cannot execute is skipped.
        /// </summary>
        public void OnClicked()
        {
            if (!IsEnabled)
                return;

            // Each command is checked on its own. A BeforeClickCommand that cannot execute is
            // skipped, yet Clicked and Command still run.
            if (BeforeClickCommand?.CanExecute(CommandParameter) == true)
                BeforeClickCommand.Execute(CommandParameter);

            Clicked?.Invoke(this, EventArgs.Empty);

            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }

        /// <summary>
        /// Shrinks only while enabled; the points are not read.
        /// </summary>
        public void TouchesBegan(List<Point> points)
        {
            if (IsEnabled)
                Animate(AnimationScaleFactor);
        }

        public void TouchesMoved(List<Point> points)
        {
        }

        /// <summary>
        /// Returns to full size in every case, so a press that began while enabled does not stay
        /// shrunk after IsEnabled changes.
        /// </summary>
        public void TouchesEnded(List<Point> points)
        {
            Animate(1);
        }

        /// <summary>
        /// A cancelled touch also restores full size.
        /// </summary>
        public void TouchesCancelled(List<Point> points)
        {
            Animate(1);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // An IsEnabled change picks the disabled or normal image; the text is not affected.
            if (propertyName == IsEnabledProperty.PropertyName)
                UpdateImage();
        }

        private void Animate(double scale)
        {
            // ScaleTo runs for 50 ms. The task is not awaited, so the touch method returns at once
            // while the animation plays.
            this.ScaleTo(scale, 50, Easing.Linear).ContinueWith(t => { }, TaskScheduler.Default);
        }

        private void UpdateText()
        {
            var text = Text;
            // Casing uses the invariant culture; for example, Uppercase turns 'Save' into 'SAVE',
            // and Default leaves Text as given. A null Text skips both branches.
            if (text != null && TextType == CustomButtonTextType.Uppercase)
                text = text.ToUpperInvariant();
            else if (text != null && TextType == CustomButtonTextType.Lowercase)
                text = text.ToLowerInvariant();
            _label.Text = text;
            // An empty or null result hides the label, leaving only the image.
            _label.IsVisible = !string.IsNullOrEmpty(text);
        }

        private void UpdateImage()
        {
            // DisabledImage is used only when the button is disabled and DisabledImage is
            // non-empty. For example, a disabled button with no DisabledImage still shows Image.
            var image = !IsEnabled && !string.IsNullOrEmpty(DisabledImage) ? DisabledImage : Image;
            // An empty choice clears the source, and the next line hides the image.
            _image.Source = string.IsNullOrEmpty(image) ? null : (ImageSource)SvgConverter.ConvertFromInvariantString(image);
            _image.IsVisible = !string.IsNullOrEmpty(image);
        }
    }
}
