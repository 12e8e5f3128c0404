/*
 * A XAML-compiled content view that exposes label text and its line-break mode as bindable
 * properties. Each CLR property only reads or writes its BindableProperty, so a binding and a
 * direct assignment change the same stored value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleLabel : ContentView
    {
        /// <summary>
        /// The default mode is two-way, so a change to Label flows back to the bound source. The
        /// default value is null.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
           propertyName: "Label",
           returnType: typeof(string),
           declaringType: typeof(SimpleLabel),
           defaultValue: default(string),
           defaultBindingMode: BindingMode.TwoWay
       );

        public string Label
        {
            set { SetValue(LabelProperty, value); }
            get { return (string)GetValue(LabelProperty); }
        }


        /// <summary>
        /// The default is the enum's zero value, LineBreakMode.NoWrap.
        /// </summary>
        public static readonly BindableProperty LabelBreakModeProperty = BindableProperty.Create(
           propertyName: "LabelBreakMode",
           returnType: typeof(LineBreakMode),
           declaringType: typeof(SimpleLabel),
           defaultValue: default(LineBreakMode),
           defaultBindingMode: BindingMode.TwoWay
       );

        public LineBreakMode LabelBreakMode
        {
            set { SetValue(LabelBreakModeProperty, value); }
            get { return (LineBreakMode)GetValue(LabelBreakModeProperty); }
        }
        public SimpleLabel()
        {
            InitializeComponent();
        }
    }
}
