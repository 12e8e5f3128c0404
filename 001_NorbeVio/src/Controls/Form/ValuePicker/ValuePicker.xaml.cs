/*
 * Builds a picker whose increment buttons come from the bound view model, and focuses and selects
 * the value field once it is laid out. When the binding context becomes a ValuePickerViewModel, it
 * is stored and the button list is rebuilt on the main thread: one toggle button per increment
 * entry, with the default one pre-toggled.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.ValuePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValuePicker : StackLayout
    {
        ValuePickerViewModel _context;
        public ValuePicker()
        {
			InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Focus and selection run only when both sizes are nonzero, and again on every later
            // allocation that has a nonzero size.
            if (width > 0 && height > 0)
            {
                Value.Focus();
                Value.SelectAll();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var context = BindingContext as ValuePickerViewModel;
            if (context != null)
            {
                _context = context;
                // SetButtons reads _context, so the field must be assigned before this call.
                ThreadHelper.BeginInvokeOnMainThreadAsync(SetButtons);
            }
        }

        void SetButtons()
        {
            // ToList runs the lazy iterator in full, so every button model exists before
            // ItemsSource is set.
            ButtonContainer.ItemsSource = CreateButtons(_context).ToList();
        }

        IEnumerable<ToggleButtonViewModel> CreateButtons(ValuePickerViewModel context)
        {
            var parts = context.GetIncrementButtons();
            // A loop index is used rather than foreach so it can be compared with
            // DefaultIncrementButtonIndex; for example, an index of 1 toggles only the second
            // button.
            for (int i = 0; i < parts.Count; i++)
            {
                var part = parts[i];
                yield return new ToggleButtonViewModel
                {
                    Text = part.Key,
                    ButtonStyle = (Style)Application.Current.Resources["SearchButtonStyle"],
                    IsToggled = (_context.DefaultIncrementButtonIndex == i),
                    OnClickCommandParameter = part.Value
                };
            }
        }
    }
}
