/*
 * Hosts the material details layout and, whenever its binding context becomes a
 * MaterialDetailsViewModel, builds a BindingsWaitAllEventSync that ties that model's
 * SelectActualQuantity event to opening the actual-quantity editor's value picker.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Controls;

namespace NorbeVio.Content.MaterialDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialDetailsView : StackLayout
	{
        private BindingsWaitAllEventSync _bindingSync;

		public MaterialDetailsView ()
		{
			InitializeComponent ();
		}
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The field stays null until a matching context first arrives; after that, the
            // previous sync is told to unsubscribe before a new one is built.
            if (_bindingSync != null)
            {
                _bindingSync.Unsubscribe();
            }

            var bindingContext = BindingContext;

            if (bindingContext is MaterialDetailsViewModel materialDetailsViewModel)
            {
                // The lambdas add and remove a trigger on the event.
                _bindingSync = new BindingsWaitAllEventSync(
                    ActualQuantityEditor, new[] { nameof(Controls.Form.ValuePicker.ValueEditor.Text) },
                    trigger => materialDetailsViewModel.SelectActualQuantity += trigger,
                    trigger => materialDetailsViewModel.SelectActualQuantity -= trigger,
                    () => ActualQuantityEditor.OpenValuePicker.Execute(null));
            }
        }
    }
}
