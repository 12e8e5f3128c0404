/*
 * Builds a command that, when run with a Button, fetches the timer-action menu items and shows
 * them in a context-menu popup placed at that button. The item the user picks is passed back to
 * MenuItemsHandlerAsync, which reacts only to the Cancel item.
 */
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using Xamarin.Forms;

namespace NorbeVio.Content.Timer
{
    public class TimerMenuController
    {
        private readonly IDialogService _dialogService;
        private readonly MenuController _menuController;

        public TimerMenuController(IDialogService dialogService, MenuController menuController)
        {
            _dialogService = dialogService;
            _menuController = menuController;
        }
		public ICommand GetTimerMenuCommand()
		{
			// Any parameter that is not a Button is ignored, so no popup opens without a button to
			// place it at.
			return new CustomCommand<Button>(async (parameter) =>
			{
				if (parameter is Button button)
				{
                    var menuItems = _menuController.GetMenuItems(new MenuParameters(MenuId.TimerAction, true));
                    var menuParameters = new MenuInitializeParameters(menuItems, MenuItemsHandlerAsync);
                    // The context-menu style is sized from the item count and tied to the pressed
                    // button.
                    await _dialogService.ShowPopupAsync<MenuPopupViewModel, MenuInitializeParameters>(
                        menuParameters,
                        PopupStyles.ContextMenu(menuItems.Length, button), true);
				}
			});
		}
        private async System.Threading.Tasks.Task MenuItemsHandlerAsync(MenuItemViewModel menuItem)
        {
            // Every item except Cancel falls through and does nothing.
            if (menuItem.MenuId == MenuItemModelId.Cancel)
            {
                await _dialogService.ShowMessage(menuItem.LargeText, "Nav bar action", "Ok");
            }
        }
	}
}
