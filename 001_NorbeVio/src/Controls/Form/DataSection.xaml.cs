/*
 * Defines a reusable Grid-based control whose layout comes from its companion XAML, which the
 * constructor loads through InitializeComponent. It exposes five bindable properties: four strings
 * that default to empty and one ICommand that defaults to null. Each CLR property is a thin
 * wrapper over GetValue and SetValue, so values from XAML, styles or data bindings share one store
 * and raise change notification.
 */
using FFImageLoading.Forms;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataSection : Grid
    {
        /// <summary>
        /// The propertyName string must match the wrapper's name, or XAML and bindings that target
        /// Label will not resolve to this field.
        /// </summary>
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(propertyName: "Label",
                returnType: typeof(string),
                declaringType: typeof(DataSection),
                defaultValue: string.Empty);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(propertyName: "Description",
                returnType: typeof(string),
                declaringType: typeof(DataSection),
                defaultValue: string.Empty);

        /// <summary>
        /// This is typed as string rather than ImageSource, so callers pass text such as a path.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(propertyName: "ImageSource",
                returnType: typeof(string),
                declaringType: typeof(DataSection),
                defaultValue: string.Empty);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(propertyName: "ButtonText",
                returnType: typeof(string),
                declaringType: typeof(DataSection),
                defaultValue: string.Empty);

        /// <summary>
        /// With a null default, anything that uses ButtonCommand must cope with no command being
        /// set.
        /// </summary>
        public static readonly BindableProperty ButtonCommandProperty =
            BindableProperty.Create(propertyName: "ButtonCommand",
                returnType: typeof(System.Windows.Input.ICommand),
                declaringType: typeof(DataSection),
                defaultValue: null);


        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public System.Windows.Input.ICommand ButtonCommand
        {
            // Casting a null stored value gives null instead of throwing, so the getter is fine
            // before any command is assigned.
            get => (System.Windows.Input.ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public DataSection()
        {
            // This builds the children declared in XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
