/*
 * Wraps an optional icon, an optional title and a text in a XAML-defined grid, exposing each as a
 * bindable property. Setting IconSource or Title also raises change notifications for the derived
 * HasIconSource and HasTitle flags, so markup bound to those flags updates.
 */
namespace NorbeVio.Controls.Form
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomLabel : Grid
    {
        /// <summary>
        /// HasIconSource has no bindable property of its own, so this callback raises its
        /// PropertyChanged whenever IconSource changes; without it, bindings to HasIconSource would
        /// keep their first value.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomLabel), null, BindingMode.OneWay, propertyChanged: OnIconSourcePropertyChanged);
        private static void OnIconSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as CustomLabel).OnPropertyChanged(nameof(HasIconSource));
        }
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }
        public bool HasIconSource
        {
            get
            {
                // Both null and "" give false, while a whitespace-only string such as " " gives
                // true.
                return !string.IsNullOrEmpty(IconSource);
            }
        }

        /// <summary>
        /// Mirrors IconSourceProperty: each Title change re-notifies HasTitle.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CustomLabel), null, BindingMode.OneWay, propertyChanged: OnTitlePropertyChanged);

        private static void OnTitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as CustomLabel).OnPropertyChanged(nameof(HasTitle));
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool HasTitle
        {
            get
            {
                return !string.IsNullOrEmpty(Title);
            }
        }

        /// <summary>
        /// Has no change callback because no other property is derived from Text.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomLabel), null, BindingMode.OneWay);
        
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The default is true, so the text shows unless a caller sets this to false.
        /// </summary>
        public static readonly BindableProperty IsTextVisibleProperty = BindableProperty.Create(nameof(IsTextVisible), typeof(bool), typeof(CustomLabel), true, BindingMode.OneWay);

        public bool IsTextVisible
        {
            get => (bool)GetValue(IsTextVisibleProperty);
            set => SetValue(IsTextVisibleProperty, value);
        }

        public CustomLabel()
        {
            // Loads the compiled XAML layout, which holds the child views that present these
            // properties.
            InitializeComponent();
        }
    }
}
