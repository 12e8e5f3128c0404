/*
 * View model for a cancellable progress dialog. It owns a CancellationTokenSource that Cancel
 * triggers before closing the popup. It also has a bindable Status text and a write-only Title
 * that is passed on to the navigation bar.
 */
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Shared
{
    public class IndeterminateProgressDialogViewModel : NavigationContentViewModel<NullContext>
    {
        string _status;

        public CancellationTokenSource Cancellation { get; }

        /// <summary>
        /// Each read of this property builds a new command, and that command awaits Cancel.
        /// </summary>
        public ICommand CancelCommand =>
            new CustomCommand(async () =>
            {
                await Cancel();
            });

        public IndeterminateProgressDialogViewModel(MenuController menuController) : base(menuController)
        {
            Cancellation = new CancellationTokenSource();
            NavigationBarVM.ForceHideHamburger = true;
        }

        public string Status
        {
            get => _status;
            set => SetField(ref _status, value);
        }

        public string Title { set => NavigationBarVM.Title = value; }

        public async Task Cancel()
        {
            // The guard means a second Cancel skips signalling the token, but the popup close
            // below still runs every time.
            if (!Cancellation.IsCancellationRequested)
            {
                Cancellation.Cancel();
            }

            await Dialog.ClosePopupAsync();
        }

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first, and then the token source this view model created is
            // disposed.
            base.Dispose(disposing);
            Cancellation.Dispose();
        }
    }
}
