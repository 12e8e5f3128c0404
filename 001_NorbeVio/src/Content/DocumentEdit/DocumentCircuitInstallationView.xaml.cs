/*
 * Code-behind for a StackLayout whose XAML is compiled at build time. Each of its five handlers
 * ignores its sender and event arguments and only calls OpenPicker on one named picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitInstallationView : StackLayout {
        public DocumentCircuitInstallationView() {
            // InitializeComponent builds the XAML tree and assigns the named picker fields, so it
            // must run before any handler uses them.
            InitializeComponent();
        }

        private void OpenSystemVoltagePicker(object sender, EventArgs e) {
            SystemVoltagePicker.OpenPicker();
        }

        private void OpenFeederCablePicker(object sender, EventArgs e) {
            FeederCablePicker.OpenPicker();
        }

        private void OpenDistributingSystemPicker(object sender, EventArgs e) {
            DistributingSystemPicker.OpenPicker();
        }

        private void OpenEarthElectrodeTypePicker(object sender, EventArgs e) {
            EarthElectrodeTypePicker.OpenPicker();
        }

        private void OpenFeederCableTypePicker(object sender, EventArgs e) {
            FeederCableTypePicker.OpenPicker();
        }
    }
}
