/*
 * A toolbar control with a centred title and optional left and right buttons, configured through
 * bindable properties for title, text, image, commands and visibility. Each button's visibility is
 * derived: its getter requires a non-empty text or image and a true stored flag. Text and image
 * changes raise a change notification under the visibility name, so bindings on it re-read that
 * derived value. MaxSideWidth keeps a running maximum and mirrors it into the title's side margins
 * so the title leaves room for the widest side.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonToolbar : AbsoluteLayout
    {
        /// <summary>
        /// Starts at 0 and only ever increases through the MaxSideWidth setter.
        /// </summary>
        private double _maxSideWidth = 0;

        public double MaxSideWidth
        {
            get
            {
                return _maxSideWidth;
            }
            set
            {
                // Smaller or equal values are ignored. For example, setting 40 then 30 leaves 40,
                // and the title margin stays 40 on the left and right with 0 on the top and
                // bottom.
                if (value > _maxSideWidth)
                {
                    _maxSideWidth = value;
                    // TitleView comes from the XAML, so this setter must not run before
                    // InitializeComponent in the constructor.
                    TitleView.Margin = new Thickness(_maxSideWidth, 0);
                }
            }
        }

        /// <summary>
        /// Title has no change callback and does not affect either button's visibility.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title",
              typeof(string), typeof(ButtonToolbar), null);

        /// <summary>
        /// Text and image share one callback because either can change whether the left button
        /// counts as visible.
        /// </summary>
        public static readonly BindableProperty LeftButtonTextProperty = BindableProperty.Create("LeftButtonText",
              typeof(string), typeof(ButtonToolbar), null, propertyChanged: LeftButtonPropertyChanged);

        public static readonly BindableProperty LeftButtonImageProperty = BindableProperty.Create("LeftButtonImage",
              typeof(string), typeof(ButtonToolbar), null, propertyChanged: LeftButtonPropertyChanged);

        public static readonly BindableProperty LeftButtonCommandProperty = BindableProperty.Create("LeftButtonCommand",
              typeof(System.Windows.Input.ICommand), typeof(ButtonToolbar), null);

        public static readonly BindableProperty LeftButtonBeforeClickCommandProperty = BindableProperty.Create("LeftButtonBeforeClickCommand",
              typeof(System.Windows.Input.ICommand), typeof(ButtonToolbar), null);

        /// <summary>
        /// Defaults to true, so a button shows as soon as it gets text or an image unless this flag
        /// is turned off.
        /// </summary>
        public static readonly BindableProperty IsLeftButtonVisibleProperty = BindableProperty.Create("IsLeftButtonVisible",
              typeof(bool), typeof(ButtonToolbar), true);

        public static readonly BindableProperty RightButtonTextProperty = BindableProperty.Create("RightButtonText",
              typeof(string), typeof(ButtonToolbar), null, propertyChanged: RightButtonPropertyChanged);

        public static readonly BindableProperty RightButtonImageProperty = BindableProperty.Create("RightButtonImage",
              typeof(string), typeof(ButtonToolbar), null, propertyChanged: RightButtonPropertyChanged);

        public static readonly BindableProperty RightButtonCommandProperty = BindableProperty.Create("RightButtonCommand",
              typeof(System.Windows.Input.ICommand), typeof(ButtonToolbar), null);

        public static readonly BindableProperty RightButtonBeforeClickCommandProperty = BindableProperty.Create("RightButtonBeforeClickCommand",
              typeof(System.Windows.Input.ICommand), typeof(ButtonToolbar), null);

        public static readonly BindableProperty IsRightButtonVisibleProperty = BindableProperty.Create("IsRightButtonVisible",
              typeof(bool), typeof(ButtonToolbar), true);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string LeftButtonText
        {
            get { return (string)GetValue(LeftButtonTextProperty); }
            set { SetValue(LeftButtonTextProperty, value); }
        }

        public string LeftButtonImage
        {
            get { return (string)GetValue(LeftButtonImageProperty); }
            set { SetValue(LeftButtonImageProperty, value); }
        }

        public System.Windows.Input.ICommand LeftButtonCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(LeftButtonCommandProperty); }
            set { SetValue(LeftButtonCommandProperty, value); }
        }

        public System.Windows.Input.ICommand LeftButtonBeforeClickCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(LeftButtonBeforeClickCommandProperty); }
            set { SetValue(LeftButtonBeforeClickCommandProperty, value); }
        }

        public bool IsLeftButtonVisible
        {
            // Returns the stored flag combined with content presence. With empty text, a null
            // image and the flag true, the result is false.
            get { return HasLeftButtonTextOrImage && (bool)GetValue(IsLeftButtonVisibleProperty); }
            set { SetValue(IsLeftButtonVisibleProperty, value); }
        }

        public string RightButtonText
        {
            get { return (string)GetValue(RightButtonTextProperty); }
            set { SetValue(RightButtonTextProperty, value); }
        }

        public string RightButtonImage
        {
            get { return (string)GetValue(RightButtonImageProperty); }
            set { SetValue(RightButtonImageProperty, value); }
        }

        public System.Windows.Input.ICommand RightButtonCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(RightButtonCommandProperty); }
            set { SetValue(RightButtonCommandProperty, value); }
        }

        public System.Windows.Input.ICommand RightButtonBeforeClickCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(RightButtonBeforeClickCommandProperty); }
            set { SetValue(RightButtonBeforeClickCommandProperty, value); }
        }

        public bool IsRightButtonVisible
        {
            // Mirrors the left getter. A button whose stored flag is true still reports hidden
            // until it has text or an image.
            get { return HasRightButtonTextOrImage && (bool)GetValue(IsRightButtonVisibleProperty); }
            set { SetValue(IsRightButtonVisibleProperty, value); }
        }

        /// <summary>
        /// Either one non-empty value is enough. Whitespace counts as content because only null or
        /// empty is rejected.
        /// </summary>
        private bool HasLeftButtonTextOrImage => !string.IsNullOrEmpty(LeftButtonText) || !string.IsNullOrEmpty(LeftButtonImage);

        private bool HasRightButtonTextOrImage => !string.IsNullOrEmpty(RightButtonText) || !string.IsNullOrEmpty(RightButtonImage);

        public ButtonToolbar()
        {
            // Builds the XAML tree, including the named TitleView element that MaxSideWidth writes
            // to.
            InitializeComponent();
        }

        /// <summary>
        /// The stored IsLeftButtonVisible value does not change when text or image changes, so no
        /// notification would fire for it on its own. Raising the notification here makes bindings
        /// re-evaluate the derived getter instead of keeping a stale result.
        /// </summary>
        public static void LeftButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ButtonToolbar)bindable).OnPropertyChanged(IsLeftButtonVisibleProperty.PropertyName);
        }

        /// <summary>
        /// Same role for the right button, triggered by RightButtonText and RightButtonImage
        /// changes.
        /// </summary>
        public static void RightButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ButtonToolbar)bindable).OnPropertyChanged(IsRightButtonVisibleProperty.PropertyName);
        }
    }
}
