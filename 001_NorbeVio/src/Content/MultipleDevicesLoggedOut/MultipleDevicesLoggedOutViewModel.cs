/*
 * Backs a forced-logout warning popup, whose OK command records in shared preferences that the
 * warning was shown and then closes the popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Sync;

namespace NorbeVio.Content.MultipleDevicesLoggedOut
{
    internal class MultipleDevicesLoggedOutViewModel : ContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;
        public ICommand OKCommand { get; }
        public MultipleDevicesLoggedOutViewModel(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;
            OKCommand = new CustomCommand(async () => await ExecuteOKCommand());
        }
        protected override Task OnInitializeAsync()
        {
            // Nothing needs loading, so initialization completes at once.
            return Task.CompletedTask;  
        }

        private async Task ExecuteOKCommand()
        {
            // The flag is set before closing, so it stays recorded even if closing the popup
            // fails.
            _sharedPreferences.IsForcefullyLoggedOutWarningDisplayed = true;
            await Dialog.ClosePopupAsync();
           
        }

    }
}
