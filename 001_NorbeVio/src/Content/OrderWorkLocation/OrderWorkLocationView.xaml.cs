/*
 * Code-behind for a layout that, when its binding context becomes an OrderWorkLocationViewModel,
 * builds a BindingsWaitAllEventSync around AddressPicker's ItemsSource and the view model's
 * SelectAddress event, with an action that opens the picker.
 */
using NorbeVio.Controls;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderWorkLocation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWorkLocationView : AbsoluteLayout
    {
        private BindingsWaitAllEventSync _bindingSync;

        public OrderWorkLocationView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Each context change may build a new sync, so the previous one is unsubscribed first.
            if (_bindingSync != null)
            {
                _bindingSync.Unsubscribe();
            }

            var viewModel = BindingContext;
            if (viewModel is OrderWorkLocationViewModel orderWorkLocationViewModel)
            {
                // The lambdas let the sync attach and detach its trigger on SelectAddress.
                _bindingSync = new BindingsWaitAllEventSync(AddressPicker, new string[] { "ItemsSource" },
                    trigger => orderWorkLocationViewModel.SelectAddress += trigger,
                    trigger => orderWorkLocationViewModel.SelectAddress -= trigger,
                    () => AddressPicker.OpenPicker());
            }
        }
    }
}
