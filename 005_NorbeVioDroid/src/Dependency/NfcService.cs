/*
 * Android side of INfcService, which writes tags through the INfcListenerService passed to Init.
 * It shows a progress popup while writing, then a success toast or failure message. Init must run
 * before WriteString, which otherwise throws. Scanning is not done here.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Nfc;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.NfcService))]
namespace NorbeVio.Droid.Dependency
{
    /// <summary>
    /// see <see cref="NorbeVio.Services.Nfc.INfcService"/>
    /// </summary>
    public class NfcService : INfcService
    {
        /// <summary>
        /// Both fields are set only by Init and stay null until then.
        /// </summary>
        INfcListenerService _nfcListenerService;

        IDialogService _dialogService;

        /// <inheritdoc cref="INfcService.Init(IDialogService, INfcListenerService)"/>.
        public void Init(IDialogService dialogService, INfcListenerService nfcListenerService)
        {
            _dialogService = dialogService;
            _nfcListenerService = nfcListenerService;
        }

        public Task<ScanResult> ScanString()
        {
            // Always throws on Android.
            throw new InvalidOperationException("Not implemented for Android platform. Scanning happens via NfcListenerService.");
        }

        /// <inheritdoc cref="INfcService.WriteString"/>.
        public async Task<bool> WriteString(string data, string uri)
        {
            if (_nfcListenerService == null)
            {
                throw new InvalidOperationException("INfcListenerService instance is null. Please provide INfcListenerService instance for NfcService!");
            }

            if (_dialogService == null)
            {
                throw new InvalidOperationException("IDialogService instance is null. Please provide IDialogService instance for NfcService!");
            }

            // The popup's cancellation token is passed to the write, so cancelling the popup
            // cancels that token.
            var progressVM = await _dialogService.ShowPopupAsync<IndeterminateProgressDialogViewModel, NullContext>(NullContext.Value);
            progressVM.Title = SharedStrings.WriteNFCTagDialogTitle;
            progressVM.Status = SharedStrings.WriteNFCTagDialogMessage;

            var isWriteSucceeded = await _nfcListenerService.WriteString(
                                       data,
                                       uri,
                                       progressVM.Cancellation.Token);

            // Closes the popup when the write ended on its own; if the user already cancelled,
            // nothing more is done.
            if (!progressVM.Cancellation.IsCancellationRequested)
            {
                await progressVM.Cancel();
            }

            if (isWriteSucceeded)
            {
                // The written data is inserted into the success message.
                await _dialogService.ShowToast(string.Format(SharedStrings.WriteNFCStringSuccessful, data));
            }
            else
            {
                await _dialogService.ShowMessage(SharedStrings.WriteNFCStringFailed, SharedStrings.Common_Sorry, SharedStrings.Common_OK);
            }

            // The same result shown to the user is returned to the caller.
            return isWriteSucceeded;
        }
    }
}
