/*
 * Code-behind for a grid hosting a list view and a participants picker. When the list's binding
 * context changes, it replaces a sync object that is linked to the picker's ItemsSource and the
 * view model's SelectEmployee event, and is handed a callback that opens the picker.
 */
namespace NorbeVio.Content.Participants {
    using System;
    using NorbeVio.Controls;
    using NorbeVio.Controls.Form;
    using NorbeVio.Core.Composition;
    using NorbeVio.Resource.LocalizedStrings;
    using Syncfusion.ListView.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParticipantsCommonView: Grid {
        private BindingsWaitAllEventSync _bindingSync;

        public ParticipantsCommonView() {
            InitializeComponent();
        }

        private void ListView_OnBindingContextChanged(object sender, EventArgs e) {
            var listView = (SfListView)sender;

            // Drops the sync built for the previous context first; if the new context is not a
            // ParticipantsCommonViewModel, no replacement is made and the field keeps the
            // unsubscribed instance.
            _bindingSync?.Unsubscribe();

            var viewModel = listView.BindingContext;
            if (viewModel is ParticipantsCommonViewModel participantsViewModel) {
                // These local functions capture this view model, so attaching and detaching a
                // trigger always target the same SelectEmployee event.
                void Subscribe(EventHandler trigger) {
                    if (participantsViewModel != null) {
                        participantsViewModel.SelectEmployee += trigger;
                    }
                }

                void Unsubscribe(EventHandler trigger) {
                    if (participantsViewModel != null) {
                        participantsViewModel.SelectEmployee -= trigger;
                    }
                }

                _bindingSync = new BindingsWaitAllEventSync(
                    ParticipantsPicker,
                    new[] {
                        nameof(ParticipantsPicker.ItemsSource)
                    },
                    Subscribe,
                    Unsubscribe,
                    () => ParticipantsPicker.OpenPicker());
            }
        }
    }
}
