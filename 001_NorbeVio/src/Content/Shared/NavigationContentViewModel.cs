/*
 * Base for content pages that have a navigation bar with back, hamburger and page-menu commands. A
 * subclass supplies the page menu through GetContextMenuParameters. MenuController turns those
 * parameters into items, which are shown in a context-menu popup, and the item the user picks goes
 * to ProcessContextMenuItemAsync. On reactivation the page recomputes whether the page-menu button
 * is visible. Exceptions that map to a known error message open an error dialog, and all others go
 * to the base handler.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
    public abstract class NavigationContentViewModel<TContext> : ContentViewModel<TContext>, IReactivatable where TContext : class
    {
        public NavigationBarViewModel NavigationBarVM { get; }

        protected MenuController MenuController { get; }

        /// <summary>
        /// Rebuilds the menu items on every read by calling GetContextMenuParameters and
        /// MenuController again.
        /// </summary>
        protected bool HasPageMenuItems => GetMenuItems().Length > 0;

        protected NavigationContentViewModel(MenuController menuController)
        {
            MenuController = menuController;
            NavigationBarVM = new NavigationBarViewModel
            {
                BackCommand = new CustomCommand(async () =>
                {
                    await Navigation.NavigateBackAsync();
                }),
                HamburgerCommand = new CustomCommand(() =>
                {
                    Navigation.Model.IsMainMenuVisible = true;

                    return Task.CompletedTask;
                }),
                ShowPageMenuCommand = new CustomCommand<View>(async parameter =>
                {
                    // The anchor view positions the popup, and the popup is sized by the item
                    // count. With no anchor, nothing is shown.
                    if (parameter != null)
                    {
                        var menuItems = GetMenuItems();
                        var initializeData = new MenuInitializeParameters(menuItems, ProcessContextMenuItemAsync);
                        await Dialog.ShowPopupAsync<MenuPopupViewModel, MenuInitializeParameters>(initializeData, PopupStyles.ContextMenu(menuItems.Length, parameter), true);
                    }
                })
            };
        }

        protected override Task OnInitializeAsync()
        {
            return Task.FromResult(false);
        }

        public virtual async Task ReactivateAsync()
        {
            await OnReactivateAsync();
        }

        /// <summary>
        /// Subclasses that override this should call the base method, or the page-menu button
        /// visibility will not be refreshed on reactivation.
        /// </summary>
        protected virtual Task OnReactivateAsync()
        {
            InvalidatePageMenu();

            return Task.FromResult(false);
        }

        protected virtual MenuParameters GetContextMenuParameters()
        {
            return null;
        }

        protected virtual Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Subclasses can call this whenever their menu parameters change, so the button appears or
        /// hides to match.
        /// </summary>
        protected virtual void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = HasPageMenuItems;
        }

        protected override void OnLayoutChanged(ContentViewRole viewRole)
        {
            // The navigation bar is told whether the main menu is disabled, so it can adapt its
            // buttons to the new layout role.
            NavigationBarVM.ApplyLayoutChange(viewRole, !Navigation.Model.IsMainMenuEnabled);
        }

        private MenuItemViewModel[] GetMenuItems()
        {
            var menuData = GetContextMenuParameters();
            // A null result means the page has no menu, and an empty array keeps HasPageMenuItems
            // false.
            if (menuData == null)
            {
                return new MenuItemViewModel[0];
            }

            // The flag is set on each object the subclass returns, before MenuController builds
            // the items.
            menuData.IsContextMenu = true;

            return MenuController.GetMenuItems(menuData, false);
        }

        protected override async Task HandleExceptionAsync(Exception exception)
        {
            // A null model means the exception has no mapped message, so base.HandleExceptionAsync
            // deals with it.
            var model = ErrorMessageManager.GetErrorMessage(exception);
            if (model != null)
            {
               IsBusy = false; //because not canceled page will remain busy also after closing error dialog

                await Dialog.ShowErrorMessage<ErrorDialogViewModel>(model,
                    PopupStyles.AutoModal());
            }
            else
            {
                await base.HandleExceptionAsync(exception);
            }
        }
    }
}
