// Stand-in for Syncfusion.SfPicker.XForms (Syncfusion's wheel picker): the members the UI (001) sets in XAML
// and calls. It keeps its items and selected value (one column, or one per inner collection) and raises
// OnColumnLoaded for each column when its items arrive; it draws nothing.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Default
    }

    public class ColumnLoadedEventArgs : EventArgs
    {
        public int Column { get; set; }

        public bool EnableLooping { get; set; }
    }

    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker),
                propertyChanged: (b, o, n) => ((SfPicker)b).RaiseColumnsLoaded());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfPicker));

        public static readonly BindableProperty PickerModeProperty =
            BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(SfPicker), PickerMode.Default);

        public static readonly BindableProperty EnableLoopingProperty =
            BindableProperty.Create(nameof(EnableLooping), typeof(bool), typeof(SfPicker), false);

        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfPicker), true);

        public static readonly BindableProperty ShowFooterProperty =
            BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPicker), false);

        public static readonly BindableProperty ShowColumnHeaderProperty =
            BindableProperty.Create(nameof(ShowColumnHeader), typeof(bool), typeof(SfPicker), false);

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SfPicker));

        public static readonly BindableProperty ColumnHeaderTextProperty =
            BindableProperty.Create(nameof(ColumnHeaderText), typeof(object), typeof(SfPicker));

        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty HeaderTextColorProperty =
            BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty ColumnHeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(ColumnHeaderBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty SelectedItemTextColorProperty =
            BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty ColumnHeaderFontSizeProperty =
            BindableProperty.Create(nameof(ColumnHeaderFontSize), typeof(double), typeof(SfPicker), 14d);

        public static readonly BindableProperty SelectedItemFontSizeProperty =
            BindableProperty.Create(nameof(SelectedItemFontSize), typeof(double), typeof(SfPicker), 14d);

        public static readonly BindableProperty UnSelectedItemFontSizeProperty =
            BindableProperty.Create(nameof(UnSelectedItemFontSize), typeof(double), typeof(SfPicker), 14d);

        public event EventHandler<ColumnLoadedEventArgs> OnColumnLoaded;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public PickerMode PickerMode
        {
            get => (PickerMode)GetValue(PickerModeProperty);
            set => SetValue(PickerModeProperty, value);
        }

        public bool EnableLooping
        {
            get => (bool)GetValue(EnableLoopingProperty);
            set => SetValue(EnableLoopingProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool)GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, value);
        }

        public bool ShowColumnHeader
        {
            get => (bool)GetValue(ShowColumnHeaderProperty);
            set => SetValue(ShowColumnHeaderProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public object ColumnHeaderText
        {
            get => GetValue(ColumnHeaderTextProperty);
            set => SetValue(ColumnHeaderTextProperty, value);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }

        public Color ColumnHeaderBackgroundColor
        {
            get => (Color)GetValue(ColumnHeaderBackgroundColorProperty);
            set => SetValue(ColumnHeaderBackgroundColorProperty, value);
        }

        public Color SelectedItemTextColor
        {
            get => (Color)GetValue(SelectedItemTextColorProperty);
            set => SetValue(SelectedItemTextColorProperty, value);
        }

        public double ColumnHeaderFontSize
        {
            get => (double)GetValue(ColumnHeaderFontSizeProperty);
            set => SetValue(ColumnHeaderFontSizeProperty, value);
        }

        public double SelectedItemFontSize
        {
            get => (double)GetValue(SelectedItemFontSizeProperty);
            set => SetValue(SelectedItemFontSizeProperty, value);
        }

        public double UnSelectedItemFontSize
        {
            get => (double)GetValue(UnSelectedItemFontSizeProperty);
            set => SetValue(UnSelectedItemFontSizeProperty, value);
        }

        private void RaiseColumnsLoaded()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
                return;

            var columns = items.All(item => item is IEnumerable && !(item is string)) ? items.Count : 1;
            for (var column = 0; column < columns; column++)
                OnColumnLoaded?.Invoke(this, new ColumnLoadedEventArgs { Column = column, EnableLooping = EnableLooping });
        }
    }
}
