using System.Collections.Generic;
using NorbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteMaterialDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuoteMaterialDetailsView : AbsoluteLayout
    {
        /// <summary>
        /// Holds the SelectActualQuantity subscription for the current view model, so it can be
        /// released when the binding context is replaced.
        /// </summary>
        private BindingsWaitAllEventSync _bindingSync;

        public QuoteMaterialDetailsView()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Dispose first, to avoid multiple Bindings.
            if (_bindingSync != null)
                _bindingSync.Unsubscribe();

            var bindingContext = BindingContext;
            var materialDetailsViewModel = bindingContext as QuoteMaterialDetailsViewModel;
            // When the new context is null or not this view model, no new sync is created, so
            // requests to open the quantity picker are not honored until a matching context
            // arrives.
            if (materialDetailsViewModel != null)
            {
                // We will need to wait until the ViewModel has asked the View to open
                // the picker, before instructing the picker to actually open.
                _bindingSync = new BindingsWaitAllEventSync(this.ActualQuantityEditor,
                    new List<string>(),
                    trigger => materialDetailsViewModel.SelectActualQuantity += trigger,
                    trigger => materialDetailsViewModel.SelectActualQuantity -= trigger,
                    () => { this.ActualQuantityEditor.OpenValuePicker.Execute(null); });
            }
        }
    }
}
