/*
 * A popup view model that asks the user to pick a dismissal reason for an event and passes the
 * choice to a callback supplied by the caller. The caller provides NavigationData with the reason
 * list, the event and that callback. OnInitializeAsync copies the list, evaluates validity and
 * builds the title from the event name. The selected reason's validity drives IsValid, which
 * re-enables or disables Save. Save closes the popup and then invokes the callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Events.ContextDialogs
{
    public class DismissalViewModel : ContentViewModel<DismissalViewModel.NavigationData>
    {
        private List<PickerItem> _dismissalReasons;

        public List<PickerItem> DismissalReasons
        {
            get { return _dismissalReasons; }
            set { SetField(ref _dismissalReasons, value); }
        }

        public Validatable<PickerItem> SelectedDismissalReason { get; }

        public ICommand CancelCommand { get; }

        public ICommand SaveCommand { get; }

        public DismissalViewModel()
        {
            // A selection counts as valid only when it passes the not-null-or-empty rule, and each
            // validity change re-runs EvaluateIsValid.
            SelectedDismissalReason = new Validatable<PickerItem>().AddRule(new IsNotNullOrEmptyRule<PickerItem>());
            SelectedDismissalReason.SubscribeValidityChange(EvaluateIsValid);

            IsValidChanged += (sender, args) =>
            {
                // Makes the Save command re-query its predicate, which reads IsValid.
                SaveCommand.RaiseCanExecuteChanged();
            };

            SaveCommand = new CustomCommand(async () => await Save(), () => IsValid);

            CancelCommand = new CustomCommand(async () =>
            {
                await Dialog.ClosePopupAsync();
            });
        }

        protected override Task OnInitializeAsync()
        {
            DismissalReasons = Context.DismissalReasons;
            // Sets IsValid from the current selection state before any change notification
            // arrives.
            EvaluateIsValid();

            Title = string.Format(SharedStrings.EventsList_DismissalQuestion, Context.Model.Name);

            // Returns an already completed task, since no asynchronous work is done here.
            return Task.FromResult(false);
        }

        private void EvaluateIsValid()
        {
            IsValid = SelectedDismissalReason.IsValid;
        }

        private async Task Save()
        {
            await Dialog.ClosePopupAsync();

            // Runs after the popup is closed and receives the chosen reason together with the
            // event from the navigation data.
            await Context.OnSaveAction(SelectedDismissalReason.Value, Context.Model);
        }

        /// <summary>
        /// Immutable inputs that the caller hands to the dialog.
        /// </summary>
        public class NavigationData
        {
            public List<PickerItem> DismissalReasons { get; }

            public Func<PickerItem, EventModel, Task> OnSaveAction { get; }

            public EventModel Model { get; }

            public NavigationData(List<PickerItem> dismissalReasons, EventModel model, Func<PickerItem, EventModel, Task> onSaveAction)
            {
                DismissalReasons = dismissalReasons;
                Model = model;
                OnSaveAction = onSaveAction;
            }
        }
    }
}
