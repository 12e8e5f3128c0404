/*
 * Shows own-store items for stocktaking, filtered by the search text, a hide-counted flag and a
 * scanned barcode, and lets the user finish the count. Each refresh rebuilds Items from the
 * manager query, and every row gets OnItemCheckedAction, so checking a row while counted items are
 * hidden removes it at once. Completing asks for confirmation, then saves the count time to
 * settings, clears and transfers sync data, and resets navigation to the sync screen. The add
 * command and the prefill context-menu entry both open material search in add-to-own-store mode.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StockTaking.Base;
using NorbeVio.Content.Sync;
using NorbeVio.Content.Test;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace NorbeVio.Content.StockTaking
{
    [MasterViewModel]
	public class StockTakingListViewModel : OwnStoreListBase<StockTakingListItemViewModel>
	{
        /// <summary>
        /// Owned here and exposed through SearchBarVM; its SearchText and HideCounted values feed
        /// the item query on each refresh.
        /// </summary>
        private readonly StocktakingSearchBarViewModel _searchBarViewModel;

        public ICommand CompleteCommand { get; }
        public ICommand StockTakingAddCommand { get; }

        public StockTakingListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IOwnStoreManager ownStoreManager) : 
            base(sharedPreferences, menuController, settingsManager, ownStoreManager)
        {
            NavigationBarVM.Title = SharedStrings.Stocktaking_Title;
            CompleteCommand = new CustomCommand(async () => await ExecuteCompleteCommand());
            StockTakingAddCommand = new CustomCommand(async () => await StockTakingAdd());
            // Only the search type is set here; the scan command and search handler are attached
            // in InitializeSearchBarVM.
            _searchBarViewModel = new StocktakingSearchBarViewModel()
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
            };
        }

        public override SearchBarViewModelBase SearchBarVM => _searchBarViewModel;

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();
            _searchBarViewModel.ScanCommand = new CustomCommand(async () => await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null));
            _searchBarViewModel.MarkAsInitialized();
            // Once a search runs, search mode is turned off in both the list info bar and the
            // navigation bar.
            _searchBarViewModel.ExecuteSearch += (sender, args) =>
            {
                ListInfoBarViewModel.SearchMode = false;
                NavigationBarVM.SearchActivated = false;
            };
        }

        protected override System.Threading.Tasks.Task UpdateItemsImplAsync()
		{
            // Supplier-ignore and quantity-counting flags are copied into each row when it is
            // built, so rows only see changes to them after the next refresh.
            IList<StockTakingListItemViewModel> items = OwnStoreManager
                .GetFirst500OwnStoreItemsForStockTaking(_searchBarViewModel.SearchText, _searchBarViewModel.HideCounted, BarcodeScanned)
                .Select(storeItem => new StockTakingListItemViewModel(this, 
                    OwnStoreManager, 
                    storeItem, 
                    OwnStore.IsSupplierIgnored,
                    OwnStore.ShowQuantityCounting,
                    OnItemCheckedAction)).ToList();
		    // A new collection replaces Items instead of changing the old one, so no row from an
		    // earlier search stays in the list.
		    Items = new ObservableCollection<StockTakingListItemViewModel>(items);
            // The work is synchronous, so an already completed task is returned.
            return System.Threading.Tasks.Task.FromResult(false);
            
		}
        private async System.Threading.Tasks.Task ExecuteCompleteCommand()
        {
            // Example: with 3 of 3 rows checked the all-items question is shown, and with 2 of 3
            // the some-items one; an empty list gives 0 == 0 and so the all-items question.
            var confirmationMessage = Items.Count(storeItem => storeItem.IsChecked) == Items.Count
                                            ? SharedStrings.Stocktaking_AllItemsSelectedQuestion
                                            : SharedStrings.Stocktaking_SomeItemsSelectedQuestion;

            // The dialog hands the user's choice to CompletionConfirmedByUser.
            await Dialog.ShowMessage(confirmationMessage, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel, CompletionConfirmedByUser);
        }

        private async System.Threading.Tasks.Task CompletionConfirmedByUser(bool reult)
        {
            if (reult)
            {
                // Settings are saved and sync data is cleared and transferred before navigating,
                // so the sync screen, opened as the new root with the Stocktaking type, starts
                // from that state.
                var settings = SettingsManager.GetSettings();
                settings.StockCountingDateTime = DateTime.Now;
                SettingsManager.UpdateSettings(settings);
                OwnStoreManager.ClearSyncInfo();
                OwnStoreManager.TranserStoreSyncData();
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.Stocktaking));
            }
        }

	    protected override async System.Threading.Tasks.Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
	    {
	        // Only the prefill-by-actual-value entry is handled; any other menu id does nothing.
	        if (menuItem.MenuId == MenuItemModelId.ListMenuStocktakingPrefillByActualValue)
	        {
	            await StockTakingAdd();
	        }
	    }

	    protected override string ListItemNamePlural => SharedStrings.StoreItemList_ListItemName_Si;
        protected override string ListItemNameSingular => SharedStrings.StoreItemList_ListItemName_Pl;
	    protected override MenuParameters GetContextMenuParameters()
	    {
	        return new MenuParameters(MenuId.StocktakingContextMenu_Android, true);
	    }

	    protected override MenuParameters GetListItemMenuParameters(StockTakingListItemViewModel itemViewModel)
	    {
            // Returning null gives rows no item menu.
            return null;
	    }

        private void OnItemCheckedAction(StockTakingListItemViewModel item)
        {
            // It's a bit ugly, but very simple solution.
            if (_searchBarViewModel.HideCounted && item.IsChecked)
                RemoveItem(item).Wait();
        }

        private async System.Threading.Tasks.Task StockTakingAdd()
        {
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(MaterialSearchViewModel.NavigationData.AddToOwnStore());
        }
    }
}
