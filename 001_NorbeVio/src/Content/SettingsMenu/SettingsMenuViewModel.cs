/*
 * Lets the user reorder the main menu's top-level entries, show or hide them, and keep that layout
 * in shared preferences. On initialize, ReloadItems fills Items by merging the saved
 * MenuItemVisibility array with the live main menu items, with saved entries taking priority. A
 * drag renumbers every row's Order and rebuilds Items; saving merges the edited rows over a fixed
 * default list, sorts them by Order, stores the array and sends MenuItemsChangedMessage. Reset
 * clears the stored config, turns status indicators back on and reloads from the live menu.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Converters;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.SettingsMenu
{
    public class SettingsMenuViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Main menu items that are not subitems; the Where filter is lazy, so it runs again on
        /// each enumeration.
        /// </summary>
        private readonly IEnumerable<MenuItemViewModel> _everyMainMenuItem;

        /// <summary>
        /// ReloadItems replaces this collection instead of changing it in place, so it raises
        /// OnPropertyChanged itself.
        /// </summary>
        public ObservableCollection<SettingsMenuListItemViewModel> Items { get; set; }

        public bool ShowStatusIndicators
        {
            get => _sharedPreferences.ShowMenuIndicators;
            set => _sharedPreferences.ShowMenuIndicators = value;
        }


        public ICommand ItemDropCommand { get; }

        /// <summary>
        /// Each get creates a new command that stores the current rows and tells listeners to
        /// rebuild the menu.
        /// </summary>
        public ICommand SaveChangesCommand => new CustomCommand(() =>
        {
            SetNewMenuSettings(Items.ToList());
            Messenger.Send(new MenuItemsChangedMessage());
            return Task.CompletedTask;
        });

        public ICommand ResetToDefaultCommand => new CustomCommand(() =>
        {
            // With this null, GetSavedMenuSettings returns null and LeftPrioUnion falls back to
            // the live menu list.
            _sharedPreferences.MainMenuItemsConfig = null;
            Messenger.Send(new MenuItemsChangedMessage());
            ShowStatusIndicators = true;
            // The property setter writes only to preferences and raises no notification, so the
            // notification is raised here.
            OnPropertyChanged(nameof(ShowStatusIndicators));
            ReloadItems();
            return Task.CompletedTask;
        });

        private void ItemDropCommandHandler(ListItemDraggingInfo draggingInfo)
        {
            // A null drag or a drop at the same position changes nothing.
            if (draggingInfo == null || draggingInfo.OldIndex == draggingInfo.NewIndex)
            {
                return;
            }

            // Works on a copy; moving index 3 to 0 in [A,B,C,D] gives [D,A,B,C] with Orders 0 to
            // 3.
            var menuItems = Items.ToList();

            var item = menuItems[draggingInfo.OldIndex];

            menuItems.RemoveAt(draggingInfo.OldIndex);

            menuItems.Insert(draggingInfo.NewIndex, item);

            for (var i = 0; i < menuItems.Count; i++)
            {
                menuItems[i].Order = i;
            }

            // The change stays in memory until SaveChangesCommand stores it.
            ReloadItems(menuItems);
        }

        public SettingsMenuViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager)
            : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _everyMainMenuItem = MenuController.GetMenuItems(new MenuParameters(MenuId.Main), false)
                .Where(elem => !elem.IsSubitem);
            NavigationBarVM.Title = SharedStrings.STS126_IDS_MENU;
            ItemDropCommand = new Command<ListItemDraggingInfo>(ItemDropCommandHandler);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            ReloadItems();
        }

        private void ReloadItems(List<SettingsMenuListItemViewModel> newList = null)
        {
            Items = new ObservableCollection<SettingsMenuListItemViewModel>(
                newList ?? GetCurrentMenuSettings());
            OnPropertyChanged(nameof(Items));
        }

        /// <summary>
        /// Baseline rows for saving: five fixed items that are visible and cannot be hidden.
        /// </summary>
        private List<SettingsMenuListItemViewModel> GetDefaultSettings()
        {
            var list = new List<SettingsMenuListItemViewModel>
            {
                new SettingsMenuListItemViewModel(
                    MenuItemModelId.CustomerList,
                    GetLargeTextFromMenuItemModelId(MenuItemModelId.CustomerList), 
                    true, false),
                new SettingsMenuListItemViewModel(
                    MenuItemModelId.Schedule,
                    GetLargeTextFromMenuItemModelId(MenuItemModelId.Schedule),
                    true, false),
                new SettingsMenuListItemViewModel(
                    MenuItemModelId.RateApp,
                    GetLargeTextFromMenuItemModelId(MenuItemModelId.RateApp),
                    true, false),
                new SettingsMenuListItemViewModel(
                    MenuItemModelId.SyncNow,
                    GetLargeTextFromMenuItemModelId(MenuItemModelId.SyncNow),
                    true, false),
                new SettingsMenuListItemViewModel(
                    MenuItemModelId.SendDiagnostics,
                    GetLargeTextFromMenuItemModelId(MenuItemModelId.SendDiagnostics),
                    true, false),
            };
            // QuoteList is added hidden but hideable only when quote creation is not allowed.
            if (!_settingsManager.GetSettings().QuoteCreateAllowed)
            {
                list.Add(new SettingsMenuListItemViewModel(
                        MenuItemModelId.QuoteList,
                        GetLargeTextFromMenuItemModelId(MenuItemModelId.QuoteList), 
                        false, true));
            }

            return list;
        }

        /// <summary>
        /// Live items missing from the saved config are appended, with their enumeration index as
        /// Order. When nothing is saved, the live list is used as it is.
        /// </summary>
        private List<SettingsMenuListItemViewModel> GetCurrentMenuSettings()
        {
            return LeftPrioUnion(
                GetSavedMenuSettings(),
                _everyMainMenuItem
                    .Select((elem, ind)
                        => new SettingsMenuListItemViewModel(
                            elem.MenuId, elem.LargeText, true, CanHideMenuItem(elem.MenuId), ind)).ToList(),
                false);
        }

        /// <summary>
        /// Changes and returns left, appending each right item whose MenuId is not already in left,
        /// so left wins on duplicates. If either list is null, the other is returned (null when
        /// both are null).
        /// </summary>
        private List<SettingsMenuListItemViewModel> LeftPrioUnion(
            List<SettingsMenuListItemViewModel> left,
            List<SettingsMenuListItemViewModel> right,
            bool orderByRight)
        {
            if (left == null || right == null)
            {
                return left ?? right;
            }

            left.AddRange(right.Where(rElem => left.FirstOrDefault(lElem => lElem.MenuId == rElem.MenuId) == null));

            // Example: left [CustomerList, Schedule], right [Schedule Order 0, QuoteList Order 1]
            // gives [CustomerList, Schedule Order 0, QuoteList Order 1].
            if (orderByRight)
            {
                foreach (var rItem in right)
                {
                    var itemToSetOrder = left.FirstOrDefault(lElem => lElem.MenuId == rItem.MenuId);
                    if (itemToSetOrder != null)
                    {
                        itemToSetOrder.Order = rItem.Order;
                    }
                }
            }

            return left;
        }

        private string GetLargeTextFromMenuItemModelId(MenuItemModelId id)
        {
            // The live menu text is preferred, then the static main menu definition. If neither
            // has the id, the result is null.
            var largeText = _everyMainMenuItem.FirstOrDefault(menuItem => menuItem.MenuId == id)?.LargeText;

            if (largeText == null)
            {
                var mainDef =
                    MenuConfiguration.GetMenu(MenuId.Main).MenuItems.FirstOrDefault(elem
                        => elem.Id == id);

                if (mainDef == null)
                {
                    return null;
                }

                largeText = mainDef.LargeText;
            }

            return largeText;
        }

        private bool CanHideMenuItem(MenuItemModelId itemId)
        {
            // The five fixed default items cannot be hidden; every other id can.
            return !(itemId == MenuItemModelId.CustomerList || itemId == MenuItemModelId.Schedule ||
                     itemId == MenuItemModelId.RateApp ||
                     itemId == MenuItemModelId.SyncNow ||
                     itemId == MenuItemModelId.SendDiagnostics);
        }

        private void SetNewMenuSettings(List<SettingsMenuListItemViewModel> newSettings)
        {
            // Defaults come first, so their Visible and hideable values win for those ids, while
            // Order is copied from the edited rows. The merged rows are then sorted by Order and
            // stored.
            _sharedPreferences.MainMenuItemsConfig =
                LeftPrioUnion(GetDefaultSettings(), newSettings, true)
                    ?.OrderBy(elem => elem.Order)
                    .ToList()
                    .Select(
                        elem => new MenuItemVisibility(elem.MenuId, elem.Visible, elem.Order))
                    .ToArray();
        }

        private List<SettingsMenuListItemViewModel> GetSavedMenuSettings()
        {
            var visibilities = _sharedPreferences.MainMenuItemsConfig;
            if (visibilities == null)
            {
                return null;
            }

            // Text and hideability are recomputed rather than stored; only id, visibility and
            // order come from preferences.
            return visibilities.ToList().Select(elem =>
                new SettingsMenuListItemViewModel(elem.MenuItemId, GetLargeTextFromMenuItemModelId(elem.MenuItemId),
                    elem.Visible, CanHideMenuItem(elem.MenuItemId), elem.Order)).ToList();
        }
    }
}
