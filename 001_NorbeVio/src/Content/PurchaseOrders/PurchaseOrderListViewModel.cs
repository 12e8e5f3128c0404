/*
 * Shows purchase orders for one status at a time: not sent, receipts or completed. The user picks
 * the status with radio buttons, and which ones are offered depends on settings and rights.
 * Initialization reads the navigation context, where an optional order id narrows the list and
 * enables back navigation, then loads rows from the list manager using the current sort field and
 * order. Change notifications from four subscribed tables are replayed on the main thread as
 * targeted deletes, inserts and in-place replacements, with a full reload when only item-level
 * rows changed. A pending selected id carries the selection across list replacements, and taps and
 * menu choices navigate to the detail, send, editor, material search and receipt screens.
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
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Content.PurchaseOrders.Helper;
using NorbeVio.Content.PurchaseOrders.Reception;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using PurchaseOrderReceiveType = NorbeVio.Dal.Enums.PurchaseOrderReceiveType;

namespace NorbeVio.Content.PurchaseOrders
{
    /// <summary>
    /// ReactivateAsync receives the editor screen's ScreenResult through the IAcceptsResult
    /// interface.
    /// </summary>
    [MasterViewModel]
    public class PurchaseOrderListViewModel : ListViewModel<PurchaseOrderListItemViewModel, PurchaseOrderListViewModel.NavigationData>, IAcceptsResult<PurchaseOrderEditorViewModel.ScreenResult>
    {
        #region Private Fields

        private readonly IPurchaseOrderListManager _purchaseOrderListManager;
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly IReceptionPurchaseOrderManager _receptionPurchaseOrderManager;
        private readonly IStoreUpdateManager _storeUpdateManager;
        private readonly IPurchaseOrderHelper _purchaseOrderHelper;
        /// <summary>
        /// Stays true for the whole of OnInitializeAsync so that count changes caused by the first
        /// load, or by switching to receipts from the navigation context, never send
        /// ItemsCountChangedMessage.
        /// </summary>
        private bool _isInitializeInProgress;

        /// <summary>
        /// Stays null when all purchase orders are shown; when set, it is passed to the list
        /// manager as a filter, and _isOrderMode becomes true.
        /// </summary>
        private int? _orderId;
        private bool _isOrderMode;

        /// <summary>
        /// Each collector gathers changes for one named table, and ProcessDatabaseChanges reads
        /// created, updated and deleted ids from them, matching those ids against list item ids.
        /// </summary>
        private readonly TableChangeCollector _purchaseOrderChanges;
        private readonly TableChangeCollector _purchaseOrderItemChanges;
        private readonly TableChangeCollector _packingListChanges;
        private readonly TableChangeCollector _packingListItemChanges;

        /// <summary>
        /// Holds the last count written through ItemsCount, and is used only to detect whether the
        /// count changed.
        /// </summary>
        private int _itemsCount = 0;
        private bool _showStatusList;
        private List<RadioButtonModel> _statusListVMs;
        private RadioButtonModel _currentStatusVm;

        /// <summary>
        /// Id to reselect after Items is replaced. It is set from the current selection by
        /// OnItemsChanging, or by AddItem before a status switch, and is cleared by OnItemsChanged.
        /// </summary>
        private int? _selectedId;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Write-only: going from 3 to 4 calls OnItemsCountChanged and then stores 4, while writing
        /// 4 again does nothing.
        /// </summary>
        private int ItemsCount
        {
            set
            {
                if (Equals(_itemsCount, value))
                {
                    return;
                }
                // The handler reads only CurrentStatus and the initialization flag, not
                // _itemsCount, so notifying before the field is stored does not affect it.
                OnItemsCountChanged();
                _itemsCount = value;
            }
        }


        public bool ShowStatusList
        {
            get => _showStatusList;
            set => SetField(ref _showStatusList, value);
        }

        public List<RadioButtonModel> StatusListVMs
        {
            get => _statusListVMs;
            set => SetField(ref _statusListVMs, value);
        }

        /// <summary>
        /// Only a real change closes the detail pane, reloads the list and updates the title.
        /// PreselectStatus writes the field directly so that construction skips these side effects.
        /// </summary>
        public RadioButtonModel CurrentStatusVm
        {
            get { return _currentStatusVm; }
            set
            {
                if (SetField(ref _currentStatusVm, value))
                {
                    CloseListDetails();
                    UpdateItems(true);
                    UpdateTitle();
                }
            }
        }

        /// <summary>
        /// The add button is visible only when the HPCBestilling rights flag is set.
        /// </summary>
        public bool ShowAddPurchaseOrder => Settings.RettigheterFlags.HPCBestilling;

        /// <summary>
        /// Tag holds the PurchaseOrderListStatus value given to each RadioButtonModel in
        /// UpdateStatusList, so the cast reads back whichever status button is current.
        /// </summary>
        private PurchaseOrderListStatus CurrentStatus
        {
            get => (PurchaseOrderListStatus) CurrentStatusVm.Tag;
        }

        #endregion Public Properties

        #region Commands

        public ICommand AddPurchaseOrderCommand { get; }

        #endregion Commands

        #region Constructor

        /// <summary>
        /// UpdateStatusList must run before UpdateTitle, because the title is derived from
        /// CurrentStatusVm, which preselection sets. Navigation data is not yet read at this point,
        /// so _orderId is still null during preselection.
        /// </summary>
        public PurchaseOrderListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, TimerMenuController timerMenuController, IPurchaseOrderListManager purchaseOrderListManager, IPurchaseOrderManager purchaseOrderManager,
                                          IReceptionPurchaseOrderManager receptionPurchaseOrderManager, IStoreUpdateManager storeUpdateManager,
                                IPurchaseOrderHelper purchaseOrderHelper)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _purchaseOrderListManager = purchaseOrderListManager;
            _purchaseOrderManager = purchaseOrderManager;
            _receptionPurchaseOrderManager = receptionPurchaseOrderManager;
            _storeUpdateManager = storeUpdateManager;
            _purchaseOrderHelper = purchaseOrderHelper;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

            UpdateStatusList();
            UpdateTitle();

            AddPurchaseOrderCommand = new CustomCommand(async () => await AddPurchaseOrderCommandHandler());

            // Table names are passed as literals. A name that does not match a table leaves its
            // collector empty, and the related branch of ProcessDatabaseChanges never fires.
            _purchaseOrderChanges     = SubscribeTableChanges("Bestilling");
            _purchaseOrderItemChanges = SubscribeTableChanges("BestillingVare");
            _packingListChanges     = SubscribeTableChanges("Pakkseddel");
            _packingListItemChanges = SubscribeTableChanges("PakkseddelVare");
        }
        #endregion Constructor

        #region Command Handlers
        private async Task AddPurchaseOrderCommandHandler()
        {
            // Add mode has no existing purchase order, so 0 is passed as the id.
            await _purchaseOrderHelper.OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Add, 0);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Not-sent and completed orders open the item list, passing true only for completed.
        /// Receipts open the reception material list with a callback that runs AcceptStore for the
        /// tapped item. Any other status does nothing after the base handling.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(PurchaseOrderListItemViewModel viewModel)
        {
            await base.ProcessItemTappedAsync(viewModel);

            switch (CurrentStatus)
            {
                case PurchaseOrderListStatus.NotSent:
                case PurchaseOrderListStatus.Completed:
                    await Navigation.NavigateToAsync<PurchaseOrderListItemListViewModel, PurchaseOrderListItemListViewModel.NavigationData>(new PurchaseOrderListItemListViewModel.NavigationData(viewModel.Model, PurchaseOrderListItemListViewModel.Mode.Standard, CurrentStatus == PurchaseOrderListStatus.Completed));
                    break;

                case PurchaseOrderListStatus.Receipts:
                    await Navigation.NavigateToAsync<PurchaseOrderReceptionMaterialListViewModel, PurchaseOrderReceptionMaterialListViewModel.NavigationData>(new PurchaseOrderReceptionMaterialListViewModel.NavigationData(viewModel.Model,
                                                                                                                                                                        async () =>
                                                                                                                                                                        await AcceptStore(viewModel)));
                    break;
            }

        }

        protected override async Task OnInitializeAsync()
        {
            // Set before FillDataFromNavigation, because that call can switch the status, which
            // reloads the list and would otherwise send a count message.
            _isInitializeInProgress = true;
            FillDataFromNavigation();

            await base.OnInitializeAsync();

            // Passes false here, while the CurrentStatusVm setter reloads with true.
            await UpdateItemsAsync(false);
            
            InvalidatePageMenu();

            _isInitializeInProgress = false;
        }

        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// Builds the rows synchronously from the manager's current data. The status is captured
        /// once, so every row gets the same status together with the order-mode flag used for
        /// filtering.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            var status = CurrentStatus;
            var updatedModels = _purchaseOrderListManager.GetPurchaseOrderListItems(status, GetSortingFieldId(), GetSortingOrder(), _orderId);

            Items = new ObservableCollection<PurchaseOrderListItemViewModel>(
                                updatedModels.Select(model => new PurchaseOrderListItemViewModel(this, model, status, _isOrderMode)));
            // Assigning through ItemsCount lets a changed count notify listeners.
            ItemsCount = Items.Count;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Remembers the selected id only when none is pending, so an id stored by AddItem before a
        /// status switch is not overwritten by the old selection.
        /// </summary>
        protected override void OnItemsChanging(ObservableCollection<PurchaseOrderListItemViewModel> oldValue, ObservableCollection<PurchaseOrderListItemViewModel> newValue)
        {
            if (!_selectedId.HasValue)
            {
                _selectedId = SelectedItem?.Id;
            }
        }

        /// <summary>
        /// Selects the row with the pending id in the new collection, or clears the selection if
        /// that id is gone, and always drops the pending id.
        /// </summary>
        protected override void OnItemsChanged(ObservableCollection<PurchaseOrderListItemViewModel> oldValue, ObservableCollection<PurchaseOrderListItemViewModel> newValue)
        {
            if (_selectedId.HasValue)
            {
                SelectedItem = Items.FirstOrDefault(m => m.Id == _selectedId.Value);
                _selectedId = null;
            }
        }

        /// <summary>
        /// Does nothing while an item update is running. Otherwise the work is posted to the main
        /// thread because it changes Items. Purchase-order deletes, creates and updates are applied
        /// before packing-list deletes and updates.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            if (!UpdatingItemsInProgress)
            {
                await ThreadHelper.BeginInvokeOnMainThread(async () => {

                    var deletedIdsPurchase = _purchaseOrderChanges.GetDeletedIds();
                    deletedIdsPurchase.ForEach(DeleteItem);

                    var createdIdsPurchase = _purchaseOrderChanges.GetCreatedIds();
                    createdIdsPurchase.ForEach(x => AddItem(x));

                    var updatedIdsPurchase = _purchaseOrderChanges.GetUpdatedIds();
                    updatedIdsPurchase.ForEach(UpdateItem);

                    var deletedIdsPackingList = _packingListChanges.GetDeletedIds();
                    deletedIdsPackingList.ForEach(DeleteItem);

                    var updatedIdsPackingList = _packingListChanges.GetUpdatedIds();
                    updatedIdsPackingList.ForEach(UpdateItem);

                    // A full reload happens only when item rows of purchase orders changed and no
                    // purchase-order row itself changed. For example, editing one line in
                    // BestillingVare with no Bestilling change reloads the whole list.
                    if (createdIdsPurchase.Count == 0 && updatedIdsPurchase.Count == 0 && deletedIdsPurchase.Count == 0 && _purchaseOrderItemChanges.GetChanges().Any())
                    {
                        await UpdateItemsAsync(true);
                    }

                    // Same rule for packing lists: if packing-list item rows changed without any
                    // packing-list update, the whole list is reloaded.
                    if (updatedIdsPackingList.Count == 0  && _packingListItemChanges.GetChanges().Any())
                    {
                        await UpdateItemsAsync(true);
                    }
                });
            }
        }

        /// <summary>
        /// Ids that are not in the current list are ignored.
        /// </summary>
        private void DeleteItem(int id)
        {
            var existing = Items.FirstOrDefault(m => m.Id == id);
            DeleteItem(existing);
        }

        private void DeleteItem(PurchaseOrderListItemViewModel existing)
        {

            if (existing != null)
            {
                RemoveItem(existing);
            }
        }

        /// <summary>
        /// In the not-sent view, the model for the new id is fetched and appended, then selected,
        /// and the count grows by 1. A null model is ignored. In other views the id is stored and
        /// the view switches to not sent, so the reload that follows reselects the new order
        /// through _selectedId.
        /// </summary>
        private void AddItem(int id)
        {
            if (CurrentStatus == PurchaseOrderListStatus.NotSent)
            {
                var updatedModel = _purchaseOrderListManager.GetPurchaseOrderListModel(id, CurrentStatus);
                if (updatedModel != null)
                {
                    PurchaseOrderListItemViewModel updatedViewModel = new PurchaseOrderListItemViewModel(this, updatedModel, CurrentStatus, _isOrderMode);
                    Items.Add(updatedViewModel);
                    SelectedItem = updatedViewModel;
                    UpdateItemsCountWithIncrement(1);
                }
            }
            else //after sending purchase order
            {
                _selectedId = id;
                CurrentStatusVm = StatusListVMs.FirstOrDefault(s => (PurchaseOrderListStatus) s.Tag == PurchaseOrderListStatus.NotSent);
            }
        }

        /// <summary>
        /// Ids not present in the list are ignored, and a failed or empty fetch leaves the row
        /// unchanged. For example, an order in the not-sent view that becomes Sent but not fully
        /// received switches the view to receipts rather than updating the row.
        /// </summary>
        private void UpdateItem(int id)
        {
            var existingIndex = Items.FirstOrDefault(m => m.Id == id);
            if (existingIndex != null)
            {
                PurchaseOrderModel purchaseOrder = null;
                try
                {
                    purchaseOrder = _purchaseOrderManager.GetPurchaseOrder(id);
                }
                catch (Exception)
                {
                }
               
                if (purchaseOrder == null) return;

                // A finished or fully received order leaves every view except completed.
                if ((purchaseOrder.Sent == PurchaseOrderSentState.SentAndFinished || purchaseOrder.AlleMottatt == MottattInfo.AllReceived) && CurrentStatus != PurchaseOrderListStatus.Completed)
                {
                    DeleteItem(id);
                }
                else if (purchaseOrder.Sent == PurchaseOrderSentState.Sent && purchaseOrder.AlleMottatt != MottattInfo.AllReceived && CurrentStatus == PurchaseOrderListStatus.NotSent)
                {
                    CurrentStatusVm = StatusListVMs.FirstOrDefault(s => (PurchaseOrderListStatus)s.Tag == PurchaseOrderListStatus.Receipts);
                }
                else
                {
                    // Re-reading the model for the current status decides whether the order still
                    // belongs here: a null result removes the row.
                    var updatedModel = _purchaseOrderListManager.GetPurchaseOrderListModel(id, CurrentStatus);
                    if (updatedModel != null)
                    {
                        PurchaseOrderListItemViewModel updatedViewModel = new PurchaseOrderListItemViewModel(this, updatedModel, CurrentStatus, _isOrderMode);
                        // Replacing at the old index keeps the row in its sorted position instead
                        // of appending it.
                        Items[Items.IndexOf(existingIndex)] = updatedViewModel;
                        SelectedItem = updatedViewModel;
                    }
                    else
                    {
                        DeleteItem(id);
                    }
                }

            }
        }

        protected override string ListItemNamePlural => SharedStrings.PurchaseOrdersListHeader;

        protected override string ListItemNameSingular => SharedStrings.PurchaseOrderListHeader;

        protected override MenuParameters GetListItemMenuParameters(PurchaseOrderListItemViewModel itemViewModel)
        {
           // The context menu receives the item's model and the status it was loaded under.
           return new PurchaseOrderListItemContextMenuParameters(MenuId.PurchaseOrderListItemContextMenu, itemViewModel.Model, itemViewModel.PurchaseOrderListStatus);
        }

        /// <summary>
        /// The base handler runs first, then the menu id picks the action. Ids that are not listed
        /// do nothing here.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, PurchaseOrderListItemViewModel itemViewModel)
        {
            await base.ProcessListItemMenuAsync(menuItem, itemViewModel);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.PurchaseOrderListItemSend:
                {
                    PurchaseOrderSendNavParam navParam = new PurchaseOrderSendNavParam
                                                         {
                                                            OrderId = itemViewModel.Model.IdOrder,
                                                            PurchaseOrderId = itemViewModel.Model.Id
                                                         };
                    await Navigation.NavigateToAsync<PurchaseOrderSendGeneralViewModel, PurchaseOrderSendNavParam>(navParam);
                    break;
                }
                case MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus:
                    await Navigation.NavigateToAsync<QuerySupplierViewModel, QuerySupplierViewModel.NavigationData>(new QuerySupplierViewModel.NavigationData(itemViewModel.Model));
                    break;
                case MenuItemModelId.PurchaseOrderListItemAddMaterial:
                    await AddMaterialToPurchaseOrder(itemViewModel.Model.IdOrder, itemViewModel.Id);
                    break;
                case MenuItemModelId.PurchaseOrderListItemEdit:
                    await _purchaseOrderHelper.OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Edit, itemViewModel.Id);
                    break;
                case MenuItemModelId.PurchaseOrderListItemCopy:
                    await _purchaseOrderHelper.OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Copy, itemViewModel.Id);
                    break;
                case MenuItemModelId.PurchaseOrderListItemDelete:
                    // After confirmation only the database record is deleted; the row disappears
                    // when ProcessDatabaseChanges handles the deleted id.
                    if (await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                    {
                        _purchaseOrderManager.DeletePurchaseOrder(itemViewModel.Id);
                    }
                    break;
                case MenuItemModelId.PurchaseOrderListItemAccept:
                    await AcceptPurchaseOrder(itemViewModel);
                    break;
                case MenuItemModelId.PurchaseOrderListItemInfo:
                    await _purchaseOrderHelper.ShowPurchaseOrderInfo(itemViewModel.Id);
                    break;
            }
        }

        /// <summary>
        /// The four store-movement receive types are accepted on the spot. All other types open the
        /// receipt confirmation screen with the item id, receive type and order id, and null as the
        /// last argument.
        /// </summary>
        private async Task AcceptPurchaseOrder(PurchaseOrderListItemViewModel model)
        {
            if (IsStoreMovement(model.PurchaseOrderReceiveType))
            {
                await AcceptStore(model);
            }
            else
            {
                await Navigation.NavigateToAsync<PurchaseOrderConfirmReceiptViewModel, PurchaseOrderConfirmReceiptViewModel.NavigationData>(
                    new PurchaseOrderConfirmReceiptViewModel.NavigationData(
                        model.Id,
                        model.PurchaseOrderReceiveType,
                        model.OrderId,
                        null));
            }
        }

        /// <summary>
        /// Runs only after the user answers yes. Movements are read and applied to the store before
        /// they are deleted by receive type, because they are the input to the store update. The
        /// navigation stack is then reset to this list, opened on receipts.
        /// </summary>
        private async Task AcceptStore(PurchaseOrderListItemViewModel model)
        {
            if (await Dialog.ShowMessage(SharedStrings.PurchaseOrder_AcceptPurchaseorder_Confirmation,
                                    SharedStrings.PurchaseOrder_AcceptPurchaseorder_Title,
                                    SharedStrings.Yes,
                                    SharedStrings.No))
            {

                var purchaseOrderItems = _receptionPurchaseOrderManager.GetStoreMovements(model.Id, model.PurchaseOrderReceiveType);
                _storeUpdateManager.UpdateStoreFromStoreMovements(purchaseOrderItems);
                _receptionPurchaseOrderManager.DeleteStoreMovements(model.PurchaseOrderReceiveType);

                await Navigation.NavigateToRootAsync<PurchaseOrderListViewModel, NavigationData>(NavigationData.Receipts());
            }
        }


        /// <summary>
        /// True for exactly four receive types: Lagerforflytning, Lagersalg,
        /// LagerflyttingMaterialer and LagersalgMaterialer.
        /// </summary>
        private bool IsStoreMovement(PurchaseOrderReceiveType receiveType)
        {
            return receiveType == PurchaseOrderReceiveType.Lagerforflytning ||
                   receiveType == PurchaseOrderReceiveType.Lagersalg ||
                   receiveType == PurchaseOrderReceiveType.LagerflyttingMaterialer ||
                   receiveType == PurchaseOrderReceiveType.LagersalgMaterialer;
        }



        /// <summary>
        /// Built once and cached in SortingFieldList, offering sorting by date or by name.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            if (SortingFieldList != default)
            {
                return SortingFieldList;
            }

            SortingFieldList = new List<SortingField>
            {
                new SortingField(SortingFieldId.PurchaseOrderList_Date, SharedStrings.Common_Date),
                new SortingField(SortingFieldId.PurchaseOrderList_Name, SharedStrings.Common_Title_Name),
            };

            return SortingFieldList;
        }

        /// <summary>
        /// Maps the sort id to one property name, DateForSorting or Name, in the requested
        /// direction. An unknown id yields an empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var fieldDescriptors = new List<FieldDescriptor>();
            switch (sortingId)
            {
                case SortingFieldId.PurchaseOrderList_Date:
                    fieldDescriptors.Add(new FieldDescriptor("DateForSorting", direction));
                    break;
                case SortingFieldId.PurchaseOrderList_Name:
                    fieldDescriptors.Add(new FieldDescriptor("Name",  direction));
                    break;
            }
            return fieldDescriptors;
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.PurchaseOrderListMenu, true);
        }

        /// <summary>
        /// Receipts is always offered. Not sent and completed are added only when the user has a
        /// store or one of two rights flags, so the list has 1 or 3 entries, ordered not sent,
        /// receipts, completed. The selector shows only with 3.
        /// </summary>
        private void UpdateStatusList()
        {
            List<RadioButtonModel> list = new List<RadioButtonModel>();
            var s = SettingsManager.GetSettings();
            bool onlyOrders = (s.UserHasStore || s.RettigheterFlags.PurchaseToCompanyStore || s.RettigheterFlags.HPCBestillingOrdre);
            if (onlyOrders)
            {
                list.Add(new RadioButtonModel(string.Empty, PurchaseOrderListStatus.NotSent) { Icon = ListItem.PurchaseOrderListStatusNotSent });
            }

            list.Add(new RadioButtonModel(string.Empty, PurchaseOrderListStatus.Receipts) { Icon = ListItem.PurchaseOrderListStatusReceipts });
            
            if (onlyOrders)
            {
                list.Add(new RadioButtonModel(string.Empty, PurchaseOrderListStatus.Completed) { Icon = ListItem.Done });
            }

            ShowStatusList = list.Count > 1;
            StatusListVMs = list;
            PreselectStatus();
        }

        /// <summary>
        /// With no order id and the selector shown, not sent is chosen; otherwise the first entry
        /// is. That is receipts when it is the only entry. The field is written directly, so no
        /// reload happens.
        /// </summary>
        private void PreselectStatus()
        {
            _currentStatusVm = !_orderId.HasValue && ShowStatusList ? StatusListVMs.FirstOrDefault(s => (PurchaseOrderListStatus)s.Tag == PurchaseOrderListStatus.NotSent) : StatusListVMs.First();
        }

        /// <summary>
        /// The default branch covers not sent.
        /// </summary>
        private void UpdateTitle()
        {
            switch (CurrentStatus)
            {
                case PurchaseOrderListStatus.Receipts:
                    NavigationBarVM.Title = SharedStrings.PurchaseOrderListStatus_Receipts;
                    break;
                case PurchaseOrderListStatus.Completed:
                    NavigationBarVM.Title = SharedStrings.PurchaseOrderListStatus_Completed;
                    break;
                default:
                    NavigationBarVM.Title = SharedStrings.PurchaseOrderListStatus_NotSent;
                    break;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Passes 0 as the middle argument and opens material search in add-to-purchase-order mode.
        /// </summary>
        private async Task AddMaterialToPurchaseOrder(int orderId, int purchaseOrderId)
        {
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(MaterialSearchViewModel.NavigationData.AddToPurchaseOrder(orderId, 0, purchaseOrderId));
        }

        /// <summary>
        /// Context is this screen's NavigationData. An order id turns on order mode and back
        /// navigation. The receipts flag goes through the CurrentStatusVm setter, so the list
        /// reloads and the title changes.
        /// </summary>
        private void FillDataFromNavigation()
        {
            _orderId = Context.OrderId;
            _isOrderMode = Context.OrderId != null;
            NavigationBarVM.CanGoBack = _isOrderMode;
            if (Context.IsReceiptsOpen)
            {
                CurrentStatusVm = StatusListVMs.FirstOrDefault(s => (PurchaseOrderListStatus)s.Tag == PurchaseOrderListStatus.Receipts);
            }
        }

        #endregion Private Methods
        
        /// <summary>
        /// Sends the message only outside initialization and only while the not-sent view is shown.
        /// </summary>
        private void OnItemsCountChanged()
        {
            if (!_isInitializeInProgress)
            {
                if (CurrentStatus == PurchaseOrderListStatus.NotSent)
                {
                    Messenger.Send(new ItemsCountChangedMessage());
                }
            }
        }

        /// <summary>
        /// Results without a model, or with IsCreated false, only reactivate the screen.
        /// </summary>
        public async Task ReactivateAsync(PurchaseOrderEditorViewModel.ScreenResult result)
        {
            await OnReactivateAsync();
            if (result.Model != null && result.IsCreated)
            {
                // автоматически переходим в добавление материала
                await AddMaterialToPurchaseOrder(result.Model.OrderId, result.Model.IdBestilling);
            }
        }

        /// <summary>
        /// FromOrder sets OrderId, Receipts sets IsReceiptsOpen, and the parameterless form shows
        /// all orders with the default status.
        /// </summary>
        public class NavigationData
        {
            public static NavigationData FromOrder(int orderId) => new NavigationData(orderId);
            public static NavigationData Receipts() => new NavigationData(true);
            public int? OrderId { get; }
            public bool IsReceiptsOpen { get; }
            public NavigationData(bool isReceiptsOpen)
            {
                IsReceiptsOpen = isReceiptsOpen;
            }
            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }
            public NavigationData()
            {
            }
        }

        /// <summary>
        /// Carries no data; receiving it only signals that the not-sent count changed.
        /// </summary>
        public class ItemsCountChangedMessage : IMessage
        {

        }
    }
}
