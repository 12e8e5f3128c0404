using System;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Entry drawn without the platform's border. KeepFocus asks the platform to keep the keyboard
    /// focus on it; SelectAll asks the platform to select its whole text.
    /// </summary>
    public class BorderlessEntry : Entry
    {
        public static readonly BindableProperty KeepFocusProperty =
            BindableProperty.Create(nameof(KeepFocus), typeof(bool), typeof(BorderlessEntry), false);

        public bool KeepFocus
        {
            get => (bool)GetValue(KeepFocusProperty);
            set => SetValue(KeepFocusProperty, value);
        }

        public event EventHandler SelectAllInvoked;

        public void SelectAll()
        {
            SelectAllInvoked?.Invoke(this, EventArgs.Empty);
        }
    }
}
