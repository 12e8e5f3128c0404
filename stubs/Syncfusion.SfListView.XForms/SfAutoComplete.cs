// Stand-in for Syncfusion.SfAutoComplete.XForms (Syncfusion's auto-complete box): the members the UI (001)
// uses. It keeps its text, its suggestion source and whether suggestions open on focus; it draws nothing.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public class SfAutoComplete : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete));

        public static readonly BindableProperty ShowSuggestionsOnFocusProperty =
            BindableProperty.Create(nameof(ShowSuggestionsOnFocus), typeof(bool), typeof(SfAutoComplete), false);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public bool ShowSuggestionsOnFocus
        {
            get => (bool)GetValue(ShowSuggestionsOnFocusProperty);
            set => SetValue(ShowSuggestionsOnFocusProperty, value);
        }
    

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfAutoComplete), Color.Default);

        public static readonly BindableProperty DropDownTextColorProperty =
            BindableProperty.Create(nameof(DropDownTextColor), typeof(Color), typeof(SfAutoComplete), Color.Default);

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(SfAutoComplete), -1d);

        public static readonly BindableProperty DropDownTextSizeProperty =
            BindableProperty.Create(nameof(DropDownTextSize), typeof(double), typeof(SfAutoComplete), -1d);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color DropDownTextColor
        {
            get => (Color)GetValue(DropDownTextColorProperty);
            set => SetValue(DropDownTextColorProperty, value);
        }

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }

        public double DropDownTextSize
        {
            get => (double)GetValue(DropDownTextSizeProperty);
            set => SetValue(DropDownTextSizeProperty, value);
        }
    }
}
