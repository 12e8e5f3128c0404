/*
 * Shows the items of the user's own store as a searchable list and routes taps, menus and floating
 * buttons to the edit, add/return/discard, request and material-search screens. The constructor
 * wires commands and a throttled search bar and subscribes to item-change messages, which are
 * unsubscribed again in OnUnsubscribe. The search bar gets its filters and scan action in
 * InitializeSearchBarVM, and each reload reads its search text and selected filter. A scanned
 * barcode with no match widens the search to all store items and, failing that, opens the editor
 * to add a new item. A change message either swaps one row in place or reloads the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StockTaking.Base;
using NorbeVio.Content.StoreItemAddReturnDiscard;
using NorbeVio.Content.StoreItemEdit;
using NorbeVio.Content.StoreItemRequest;
using NorbeVio.Content.Test;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Messages;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.StoreItemList
{
    [MasterViewModel]
    public class StoreItemListViewModel : OwnStoreListBase<StoreItemViewModel>
    {
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly IStoreManagementMenuManager _storeManagementMenuManager;
        /// <summary>
        /// Kept as the concrete type so its SearchText, SelectedFilterItem and ScanCommand can be
        /// used, while SearchBarVM exposes it through the base type.
        /// </summary>
        private readonly StoreItemListSearchBarViewModel _itemListSearchBarViewModel;

        public StoreItemListViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IOwnStoreManager ownStoreManager,
            IPurchaseOrderManager purchaseOrderManager,
            IStoreManagementMenuManager storeManagementMenuManager) : base(sharedPreferences, menuController, settingsManager, ownStoreManager)
        {
            _purchaseOrderManager = purchaseOrderManager;
            _storeManagementMenuManager = storeManagementMenuManager;
            NavigationBarVM.Title = SharedStrings.StoreItemList_Title;

            AddCommand = new CustomCommand(async () =>
            {
                await ExecuteAddAsync();
            });

            AddPurchaseOrderCommand = new CustomCommand(async () =>
            {
                await AddPurchaseOrder();
            });

            // Throttled search delays reloads while the user is still typing instead of searching
            // on every keystroke.
            _itemListSearchBarViewModel = new StoreItemListSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
            };

            // Paired with the Unsubscribe call in OnUnsubscribe.
            Messenger.Subscribe<OwnStoreItemChangedMessage>(this, OnOwnStoreItemChanged);
        }

        private bool _canAdd;
        private bool _canAddPurchaseOrder;

        public bool CanAdd
        {
            get { return _canAdd; }
            set
            {
                SetField(ref _canAdd, value);
            }
        }

        public bool CanAddPurchaseOrder
        {
            get { return _canAddPurchaseOrder; }
            set
            {
                SetField(ref _canAddPurchaseOrder, value);
            }
        }

        public ICommand AddCommand { get; }
        public ICommand AddPurchaseOrderCommand { get; }

        public override SearchBarViewModelBase SearchBarVM => _itemListSearchBarViewModel;

        /// <summary>
        /// False while no store is loaded, so bindings can read it before OwnStore is set.
        /// </summary>
        public bool IsSupplierIgnored => OwnStore != null && OwnStore.IsSupplierIgnored;

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            // Scanning only opens the scanner screen; the scanned value reaches this list through
            // the base class, which sets BarcodeScanned before the next reload.
            _itemListSearchBarViewModel.ScanCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>();
            });

            _itemListSearchBarViewModel.FilterItems = OwnStoreManager.GetStockControlFilterItems();
            // The first filter from the manager is the default, so the manager must return at
            // least one filter item.
            _itemListSearchBarViewModel.SelectedFilterItem = _itemListSearchBarViewModel.FilterItems[0];
            // Marked initialized only after the filter list and selection are set.
            _itemListSearchBarViewModel.MarkAsInitialized();

            // Running a search leaves search mode in both the info bar and the navigation bar, so
            // the result list is shown again.
            _itemListSearchBarViewModel.ExecuteSearch += (sender, args) =>
            {
                ListInfoBarViewModel.SearchMode = false;
                NavigationBarVM.SearchActivated = false;
            };
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            
            // Evaluated once after base initialization; hidden menu items are not re-read later.
            UpdateFloatingButtonsVisibility();
        }

        private async Task ExecuteAddAsync()
        {
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                MaterialSearchViewModel.NavigationData.AddToOwnStore());
        }

        private void OnOwnStoreItemChanged(object sender, OwnStoreItemChangedMessage message)
        {
            // An update keeps the list and replaces just the changed row; any other change type
            // reloads the whole list.
            if (message.Change == ModelChangeType.Updated)
                RefreshListItem(message.Model);
            else
                UpdateItems(true);
        }

        private void RefreshListItem(OwnStoreItem ownStoreItem)
        {
            // Matched by Id. If no row matches, FirstOrDefault yields null, IndexOf gives -1 and
            // nothing is changed.
            var currentStoreListItem = Items.FirstOrDefault(item => item.Model.Id == ownStoreItem.Id);
            // The row is rebuilt from fresh store data by item number and wholesaler rather than
            // from the message model itself.
            var storeItem = OwnStoreManager.GetStoreItem(ownStoreItem.ItemNumber, ownStoreItem.WholesalerId);
            var updatedStoreListItemViewModel = new StoreItemViewModel(this, storeItem, OwnStore.IsSupplierIgnored);

            var index = Items.IndexOf(currentStoreListItem);

            if (index != -1)
            {
                // The lookups run on the calling thread; only the collection change is moved to
                // the main thread, since the list is bound to the UI.
                ThreadHelper.BeginInvokeOnMainThread((Action) (() =>
                {
                    Items[index] = updatedStoreListItemViewModel;
                    SelectedItem = updatedStoreListItemViewModel;
                    // Sorting is reapplied because the updated values may place the row at a
                    // different position.
                    ReapplySortings();
                }));
            }
        }

        protected override async Task UpdateItemsImplAsync()
        {
            IList<StoreItemViewModel> items;
            // BarcodeScanned is set before a scan-driven reload and cleared at the end of this
            // method, so it affects exactly one reload.
            if (BarcodeScanned)
            {
                // At most 500 own-store items that match the search text and the selected filter.
                items = OwnStoreManager.GetFirst500OwnStoreItems(
                        _itemListSearchBarViewModel.SearchText, _itemListSearchBarViewModel.SelectedFilterItem.Id)
                    .Select(storeItem => new StoreItemViewModel(this, storeItem, OwnStore.IsSupplierIgnored)).ToList();

                //barcode was found but it is not in the store. We will find it among other items
                if (!items.Any())
                {
                    // This fallback uses only the search text; the selected filter is not applied.
                    items = OwnStoreManager.GetAllStoreItems(_itemListSearchBarViewModel.SearchText)
                        .Select(storeItem => new StoreItemViewModel(this, storeItem, OwnStore.IsSupplierIgnored)).ToList();
                }
 
            }
            else
            {
                items = OwnStoreManager.GetFirst500OwnStoreItems(
                        _itemListSearchBarViewModel.SearchText, _itemListSearchBarViewModel.SelectedFilterItem.Id)
                    .Select(storeItem => new StoreItemViewModel(this, storeItem, OwnStore.IsSupplierIgnored)).ToList();
            }

            // The collection is replaced, not refilled, so bindings see a new Items instance.
            Items = new ObservableCollection<StoreItemViewModel>(items);

            //if nothing has been found and the barcode was scanned, redirect to adding a new store item
            if (!items.Any() && BarcodeScanned)
            {
                // Example: a scanned code that matches nothing in either query opens the editor in
                // add mode with VareNummer already set to that code.
                var materialItem = new VMaterialSearchOwnStore
                {
                    VareNummer = _itemListSearchBarViewModel.SearchText
                };

                var navigationData = StoreItemEditViewModel.NavigationData.Add(new OwnStoreItemModel(materialItem));
                await Navigation.NavigateToAsync<StoreItemEditViewModel, StoreItemEditViewModel.NavigationData>(
                    navigationData);
            }

            // IsSupplierIgnored is computed and has no setter to raise a change, so it is
            // announced after every reload.
            OnPropertyChanged(nameof(IsSupplierIgnored));

            BarcodeScanned = false;
        }

        protected override string ListItemNamePlural => SharedStrings.StoreItemList_ListItemName_Si;
        protected override string ListItemNameSingular => SharedStrings.StoreItemList_ListItemName_Pl;
        protected override MenuParameters GetListItemMenuParameters(StoreItemViewModel itemViewModel) => new MenuParameters(MenuId.StoreItemList_Item, true);
        protected override MenuParameters GetContextMenuParameters() => new MenuParameters(MenuId.StoreItemList_FloatingButtonMenu, true);

        /// <summary>
        /// Only the purchase-order entry is handled here; every other context menu item goes to the
        /// base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            if (menuItem.MenuId == MenuItemModelId.Store_AddPurchaseOrder)
            {
                await AddPurchaseOrder();
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }

        private void UpdateFloatingButtonsVisibility()
        {
            // The hidden items come from the same parameters the context menu uses, so the
            // floating button matches the menu's visibility rules.
            var hiddenItems = _storeManagementMenuManager.GetHiddenItems(GetContextMenuParameters());

            CanAdd = true; //preview floating buton doesn't have menu option

            CanAddPurchaseOrder = !hiddenItems.Contains(MenuItemModelId.Store_AddPurchaseOrder);
        }

        private async Task AddPurchaseOrder()
        {
            // The manager's boolean result only chooses the toast: true means an order was
            // created, false that none was needed.
            var message = _purchaseOrderManager.CreatePurchaseOrderFromStore()
                ? SharedStrings.StoreItemList_PurchaseOrderCreated
                : SharedStrings.StoreItemList_PurchaseOrderNotNeeded;

            await Dialog.ShowToast(message);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, StoreItemViewModel viewModel)
        {
            // The three add/return/discard entries open the same screen and differ only in
            // StoreMode. Menu ids not listed here are ignored.
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.StoreItemList_AddReturnDiscard_Add:
                    await Navigation.NavigateToAsync<StoreItemAddReturnDiscardViewModel, StoreItemAddReturnDiscardViewModel.NavigationData>(
                            new StoreItemAddReturnDiscardViewModel.NavigationData(viewModel.AricleNumber, viewModel.WholesalerId,
                                StoreItemAddReturnDiscardViewModel.StoreMode.Add));
                    break;
                case MenuItemModelId.StoreItemList_AddReturnDiscard_Return:
                    await Navigation.NavigateToAsync<StoreItemAddReturnDiscardViewModel, StoreItemAddReturnDiscardViewModel.NavigationData>(
                            new StoreItemAddReturnDiscardViewModel.NavigationData(viewModel.AricleNumber, viewModel.WholesalerId,
                                StoreItemAddReturnDiscardViewModel.StoreMode.Return));
                    break;
                case MenuItemModelId.StoreItemList_AddReturnDiscard_Discard:
                    await Navigation.NavigateToAsync<StoreItemAddReturnDiscardViewModel, StoreItemAddReturnDiscardViewModel.NavigationData>(
                        new StoreItemAddReturnDiscardViewModel.NavigationData(viewModel.AricleNumber, viewModel.WholesalerId,
                            StoreItemAddReturnDiscardViewModel.StoreMode.Discard));
                    break;
                case MenuItemModelId.StoreItemList_Request_New:
                    await Navigation.NavigateToAsync<StoreItemRequestDetailsViewModel, StoreItemRequestDetailsViewModel.NavigationData>(
                            new StoreItemRequestDetailsViewModel.NavigationData(viewModel.AricleNumber, viewModel.Description));
                    break;
            }
        }

        protected override async Task ProcessItemTappedAsync(StoreItemViewModel obj)
        {
            // The item is looked up again in the own store; when the lookup returns null the tap
            // does nothing and the selection is left unchanged.
            var item = OwnStoreManager.GetItemFromOwnStore(obj.Model.ItemNumber, obj.Model.WholesalerId);
            if (item != null)
            {
                // The selection is set before navigating, so the tapped row is still selected on
                // return.
                SelectedItem = obj;
                var navigationData = StoreItemEditViewModel.NavigationData.Edit(item);
                await Navigation.NavigateToAsync<StoreItemEditViewModel, StoreItemEditViewModel.NavigationData>(
                    navigationData);
            }
        }

        protected override void OnUnsubscribe()
        {
            base.OnUnsubscribe();

            Messenger.Unsubscribe<OwnStoreItemChangedMessage>(this);
        }
    }
}
