/*
 * Backs a confirmation popup whose navigation payload supplies its texts, the starting checkbox
 * state and a callback; OnInitializeAsync copies these into change-notifying properties. Both
 * commands close the popup, but only submit reports back, passing the checkbox value to the
 * callback, while cancel reports nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    public class MessagePopupViewModel : ContentViewModel<MessagePopupViewModel.NavigationData>
    {
        private string _message;
        public string Message
        {
            get => _message;
            set => SetField(ref _message, value);
        }

        private string _yesButtonText;
        public string YesButtonText
        {
            get => _yesButtonText;
            set => SetField(ref _yesButtonText, value);
        }

        private string _cancelButtonText;
        public string CancelButtonText
        {
            get => _cancelButtonText;
            set => SetField(ref _cancelButtonText, value);
        }

        private string _checkboxText;
        public string CheckboxText
        {
            get => _checkboxText;
            set => SetField(ref _checkboxText, value);
        }

        private bool _checkboxState;
        public bool CheckboxState
        {
            // Starts from the payload value and is read again at submit time, so any change made
            // while the popup is open is what the callback receives.
            get => _checkboxState;
            set => SetField(ref _checkboxState, value);
        }

        public ICommand CancelCommand { get; }

        public ICommand SubmitCommand { get; }

        public MessagePopupViewModel()
        {
            CancelCommand = new CustomCommand(async () =>
            {
                await Dialog.ClosePopupAsync();
            });

            SubmitCommand = new CustomCommand(async () =>
            {
                // The popup is closed and awaited first, so the callback runs only after the popup
                // has gone.
                await Dialog.ClosePopupAsync();
                Context.YesButtonCallback(CheckboxState);
            });
        }

        protected override Task OnInitializeAsync()
        {
            Title = Context.Title;
            Message = Context.Message;
            YesButtonText = Context.YesButtonText;
            CancelButtonText = Context.CancelButtonText;
            CheckboxText = Context.CheckboxText;
            CheckboxState = Context.CheckboxState;

            // All work here is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        public class NavigationData
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public string YesButtonText { get; set; }
            public string CancelButtonText { get; set; }
            public string CheckboxText { get; set; }
            public bool CheckboxState { get; set; }
            public Action<bool> YesButtonCallback { get; set; }

            /// <summary>
            /// Button texts default to shared localized strings, so callers set them only to
            /// override. Title, Message and CheckboxText stay null unless assigned.
            /// </summary>
            public NavigationData()
            {
                YesButtonText = SharedStrings.Yes;
                CancelButtonText = SharedStrings.Common_Cancel;
            }
        }
    }
}
