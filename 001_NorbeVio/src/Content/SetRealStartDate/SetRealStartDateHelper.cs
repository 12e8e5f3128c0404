/*
 * Shows the popup for setting an order's real start date and returns only after the user confirms.
 * The popup's confirm callback closes the popup, runs confirmAction, and then completes dialogTCS,
 * which this method awaits after showing the popup.
 */
using System;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Shared;

namespace NorbeVio.Content.SetRealStartDate
{
    public class SetRealStartDateHelper
    {
        public static async Task ShowSetRealStartDateDialog(IDialogService dialog, int orderId, Func<Task> confirmAction)
        {
            var dialogTCS = new TaskCompletionSource<bool>();

            var settingTimeModel = new SetRealStartDateViewModel.NavigationData(orderId, async () =>
            {
                await dialog.ClosePopupAsync();
                await confirmAction();
                // TrySetResult is reached only after confirmAction finishes, so if confirmAction
                // throws, the awaiting caller is not released.
                dialogTCS.TrySetResult(true);
            });

            await dialog.ShowPopupAsync<SetRealStartDateViewModel, SetRealStartDateViewModel.NavigationData>(settingTimeModel, PopupStyles.AutoModal(), true);

            await dialogTCS.Task;
        }
    }
}
