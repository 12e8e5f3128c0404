/*
 * Opens the date editor's picker whenever the bound DateTimeViewModel raises ShowDateEditor,
 * attaching that handler each time the binding context changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.FinishOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishDateItemView : Grid
    {
        public FinishDateItemView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Subscribe to the open DateEditor event
            if (BindingContext != null)
            {
                // Binding contexts of any other type give null here and are ignored, so no handler
                // is attached.
                DateTimeViewModel viewModel = BindingContext as DateTimeViewModel;
                if (viewModel != null)
                {
                    viewModel.Unsubscribe();
                    viewModel.ShowDateEditor += DateTimeViewModel_ShowDateEditor;
                }
            }
        }

        /// <summary>
        /// Declared async void to match the event handler signature.
        /// </summary>
        private async void DateTimeViewModel_ShowDateEditor(object sender, EventArgs e)
        {
            await DateEditor.OpenPicker();
        }
    }
}
