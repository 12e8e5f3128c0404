/*
 * Shows a popup that lists menu entries and routes the chosen entry to an async handler supplied
 * by the caller. The caller packs the items and the handler into MenuInitializeParameters, and
 * initialization copies the items into the bound collection. Tapping an entry closes the popup and
 * then runs the handler, while the close command only closes the popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
    public class MenuInitializeParameters
    {
        public MenuInitializeParameters(MenuItemViewModel[] menuItems, Func<MenuItemViewModel, System.Threading.Tasks.Task> commandHandlerAsync)
        {
            MenuItems = menuItems;
            CommandHandlerAsync = commandHandlerAsync;
        }

        public MenuItemViewModel[] MenuItems { get; }
        public Func<MenuItemViewModel, System.Threading.Tasks.Task> CommandHandlerAsync { get; }
    }

    public class MenuPopupViewModel : ContentViewModel<MenuInitializeParameters>
    {
        private ObservableCollection<MenuItemViewModel> _items;

        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand { get; }
        public CustomCommand CloseMenuPopupCommand { get; }

        public ObservableCollection<MenuItemViewModel> Items { get => _items; set => SetField(ref _items, value); }

        public MenuPopupViewModel()
        {
            MenuItemTappedCommand = new CustomCommand<MenuItemViewModel>(async (menuItemVM) => await this.ExecuteMenuItemTappedCommand(menuItemVM));
            CloseMenuPopupCommand = new CustomCommand(async () => await this.Dialog.ClosePopupAsync());
        }

        protected override Task OnInitializeAsync()
        {
            // Context.MenuItems must not be null, because the ObservableCollection constructor
            // rejects a null array.
            Items = new ObservableCollection<MenuItemViewModel>(Context.MenuItems);
            // Task.FromResult yields a task that has already completed, so initialization finishes
            // synchronously.
            return Task.FromResult(false);
        }

        private async Task ExecuteMenuItemTappedCommand(MenuItemViewModel model)
        {
            // The popup is closed before the handler runs. With a null handler, a tap only closes
            // the popup.
            await Dialog.ClosePopupAsync();
            var task = Context.CommandHandlerAsync?.Invoke(model);
            if (task != null)
            {
                await task;
            }
        }
    }
}
