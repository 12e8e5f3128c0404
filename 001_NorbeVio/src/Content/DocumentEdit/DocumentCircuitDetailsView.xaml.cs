/*
 * Code-behind for a stack layout of circuit detail fields, where each event handler forwards to
 * one picker control declared in the XAML and calls its OpenPicker method.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitDetailsView : StackLayout
    {
        public DocumentCircuitDetailsView()
        {
            // Creates the XAML-declared picker fields, which the handlers below use, so it must
            // run before any of them is invoked.
            InitializeComponent();
        }

        /// <summary>
        /// The (object, EventArgs) signature lets this method be attached as an event handler, as
        /// with the handlers that follow.
        /// </summary>
        private void OpenCircuitTypePicker(object sender, EventArgs e)
        {
            CircuitTypePicker.OpenPicker();
        }

        private void OpenRatedCurrentPicker(object sender, EventArgs e)
        {
            RatedCurrentPicker.OpenPicker();
        }

        private void OpenProtectionCharacteristicPicker(object sender, EventArgs e)
        {
            ProtectionCharacteristicPicker.OpenPicker();
        }

        private void OpenCrossSPicker(object sender, EventArgs e)
        {
            CrossSPicker.OpenPicker();
        }

        private void OpenRefInstMethodPicker(object sender, EventArgs e)
        {
            RefInstMethodPicker.OpenPicker();
        }
    }
}
