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
    }
}
