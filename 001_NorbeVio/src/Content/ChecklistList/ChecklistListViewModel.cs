/*
 * Shows the checklists of one order, or the history checklists of one piece of equipment, as a
 * searchable and sortable list, and sends each item-menu choice on to editing, copying, deleting,
 * photos, signatures, documents or reports. OnInitializeAsync copies the navigation context into
 * fields and loads history data when needed. It then fills Items through UpdateItemsImplAsync,
 * which gets its rows from GetAllChecklistListModels according to the source type. Screens opened
 * from here report back through OnItemsChanged or the two ReactivateAsync overloads, which refresh
 * the list; a returned signature can also finish or unfinish its checklist. Change notifications
 * for the "Ordre" and "SluttReg" tables are gathered by two collectors and applied in
 * ProcessDatabaseChanges, which also recomputes which floating buttons are visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistAdd;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.ChecklistName;
using NorbeVio.Content.ChecklistReport;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Documents;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.ChecklistList
{
    /// <summary>
    /// Implements IAcceptsResult twice, so the document-details screen and the signature screen can
    /// each hand back a result through its own ReactivateAsync overload.
    /// </summary>
    [MasterViewModel]
    public class ChecklistListViewModel : ListViewModelEx<ChecklistItemViewModel, ChecklistListViewModel.NavigationData>,
        IAcceptsResult<DocumentDetailsViewModel.ScreenResult>, IAcceptsResult<SignatureViewModel.ScreenResult>
    {
        /// <summary>
        /// The services are marked JsonIgnore so that any JSON serialization of the view model
        /// leaves them out; all of them are set once in the constructor.
        /// </summary>
        [JsonIgnore] private readonly IChecklistManager _checklistManager;
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly IChecklistItemManager _checklistItemManager;
        [JsonIgnore] private readonly ITakePictureService _takePictureService;
        [JsonIgnore] private readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;
        /// <summary>
        /// Not readonly, but assigned only in the constructor; HandleSignatureResult passes it to
        /// both the checklist item manager and the checklist manager.
        /// </summary>
        [JsonIgnore] private IChecklistRepository _checklistRepository;

        /// <summary>
        /// Copied from Context in OnInitializeAsync and used by every order-scoped call. When
        /// navigation came through NavigationData.EquipmentHistoryMode, the equipment constructor
        /// leaves it at 0.
        /// </summary>
        private int _orderId;
        /// <summary>
        /// Loaded once in OnInitializeAsync; UpdateFloatingButtonsVisibility reads its finish and
        /// participant flags, and a null order hides both buttons.
        /// </summary>
        private OrderModel _order;
        /// <summary>
        /// Stays null until LoadHistoryChecklists gets a non-null result; while it or its Items is
        /// null, the history branch of GetAllChecklistListModels yields null and Items becomes
        /// null.
        /// </summary>
        private HistoryListItemsHolder<ChecklistListItemModel> _historicalData;
        /// <summary>
        /// Selects the data source in GetAllChecklistListModels and drives IsHistoryMode, which in
        /// turn changes the sorting fields, menus and the handling of item taps.
        /// </summary>
        private ChecklistSourceType _sourceType;
        private bool _isAddButtonVisible;
        private bool _isDeclarationOfConformityButtonVisible;
        private string _historySyncDateTimeText;

        /// <summary>
        /// Both collectors come from SubscribeTableChanges in the constructor and are only read in
        /// ProcessDatabaseChanges.
        /// </summary>
        private readonly TableChangeCollector _orderChangesCollector;
        private readonly TableChangeCollector _checklistChangesCollector;

        public ChecklistListViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager, TimerMenuController timerMenuController,
            IChecklistManager checklistManager, IOrderManager orderManager, IChecklistItemManager checklistItemManager,
            ITakePictureService takePictureService, IEquipmentHistoryManager equipmentHistoryManager,
            IChecklistRepository checklistRepository)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _checklistManager = checklistManager;
            _orderManager = orderManager;
            _checklistItemManager = checklistItemManager;
            _takePictureService = takePictureService;
            _checklistRepository = checklistRepository;
            // The handler is given this view model along with the menu controller; every history
            // report and refresh goes through it.
            _equipmentHistoryMenuHandler =
                new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this);

            NavigationBarVM.Title = SharedStrings.ChecklistList_Title;
            NavigationBarVM.CanGoBack = true;

            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

            NavigationBarVM.ShowSearchButton = true;

            // Each command wraps an async method in a lambda that awaits it.
            EditItemCommand = new CustomCommand<ChecklistItemViewModel>(async o => await OnEditItemCommand(o));

            AddNewCommand = new CustomCommand(async () => await AddNew());

            OpenDeclarationOfConformityCommand =
                new CustomCommand(async () => await OpenDeclarationOfConformity());

            // The scan button reuses LaunchScanCommand from the base class, and the search type is
            // ExecuteSearch.
            SearchBarVM = new ChecklistListSearchBarViewModel
            {
                ScanCommand = LaunchScanCommand,
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch
            };

            // Table names are passed exactly as written here; one collector watches order rows and
            // the other watches checklist rows.
            _orderChangesCollector = SubscribeTableChanges("Ordre");
            _checklistChangesCollector = SubscribeTableChanges("SluttReg");
        }

        public ICommand EditItemCommand { get; }

        public ICommand AddNewCommand { get; }
        public ICommand OpenDeclarationOfConformityCommand { get; }

        protected override string ListItemNamePlural => SharedStrings.ChecklistList_Info_Pl;
        protected override string ListItemNameSingular => SharedStrings.ChecklistList_Info_Si;

        /// <summary>
        /// Without a user choice the list is sorted descending.
        /// </summary>
        protected override SortingOrder DefaultSortingOrder => SortingOrder.Descending;

        public bool IsHistoryMode => _sourceType == ChecklistSourceType.EquipmentHistory;

        public override SearchBarViewModelBase SearchBarVM { get; }

        public bool IsAddButtonVisible
        {
            get { return _isAddButtonVisible; }
            set { SetField(ref _isAddButtonVisible, value); }
        }

        public bool IsDeclarationOfConformityButtonVisible
        {
            get => _isDeclarationOfConformityButtonVisible;
            set => SetField(ref _isDeclarationOfConformityButtonVisible, value);
        }

        public string HistorySyncDateTimeText
        {
            get => _historySyncDateTimeText;
            set => SetField(ref _historySyncDateTimeText, value);
        }

        /// <summary>
        /// The fields are set before base initialization because GetSortingFields caches its list
        /// on first use and decides which fields to include from IsHistoryMode. _sourceType
        /// therefore has to be known before any sorting call.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            _orderId = Context.OrderId;
            _order = _orderManager.GetOrderModel(_orderId);
            _sourceType = Context.SourceType;

            await base.OnInitializeAsync();

            ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(_orderId);

            // History data has to be in place before UpdateItemsAsync, since
            // GetAllChecklistListModels reads _historicalData in history mode; skipping this step
            // would leave Items null.
            if (IsHistoryMode)
            {
                await LoadHistoryChecklists();
            }

            await UpdateItemsAsync(false);

            // The toast comes after the list has loaded and only when the screen that navigated
            // here set the flag.
            if (Context.HasUnfinishedMandatoryPoints)
            {
                await Dialog.ShowToast(SharedStrings.ChecklistContent_MustFillItems);
            }

            // Runs after Items is filled because the conformity button checks the listed items.
            UpdateFloatingButtonsVisibility();
            // IsHistoryMode is computed and has no setter to raise a change, so the notification
            // is sent here once _sourceType is known.
            OnPropertyChanged(nameof(IsHistoryMode));

            InvalidatePageMenu();
        }

        /// <summary>
        /// The page-menu button is shown in every mode; the menu's contents come from
        /// GetContextMenuParameters.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// The refresh flag is passed straight to GetEquipmentHistoryChecklists; the refresh menu
        /// entry uses true and initialization uses false. When the handler returns null, the
        /// earlier _historicalData and sync text stay as they were.
        /// </summary>
        private async Task LoadHistoryChecklists(bool refresh = false)
        {
            var historyData = await _equipmentHistoryMenuHandler.Handle<ChecklistListItemModel>(manager =>
                manager.GetEquipmentHistoryChecklists(Context.EquipmentId, refresh));

            if (historyData != null)
            {
                _historicalData = historyData;
                // The result is the last-update label, one space, then the sync time as formatted
                // by DateHelper.
                HistorySyncDateTimeText = $"{SharedStrings.Common_StatusLastUpdate} " +
                                          $"{DateHelper.GetDateStringWithOptionalYear(_historicalData.SyncDateTime)}";
            }
        }

        protected override Task UpdateItemsImplAsync()
        {
            // The search text applies only while the search bar is activated; otherwise the
            // parameters carry an empty search. The cast holds because the constructor always
            // assigns a ChecklistListSearchBarViewModel.
            var checklistSearchParameters =
                new ChecklistSearchParameters(NavigationBarVM.SearchActivated
                    ? ((ChecklistListSearchBarViewModel) SearchBarVM).SearchText
                    : string.Empty);

            var allChecklistListModels = GetAllChecklistListModels(checklistSearchParameters);
            // Each model is wrapped in a ChecklistItemViewModel that refers back to this list. A
            // null result from the source sets Items to null instead of an empty collection.
            Items = allChecklistListModels != null
                ? new System.Collections.ObjectModel.ObservableCollection<ChecklistItemViewModel>(
                    allChecklistListModels.Select(model => new ChecklistItemViewModel(this, model)))
                : null;

            // All the work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Counts with an empty search, so the total covers the whole unfiltered list even while a
        /// search is active.
        /// </summary>
        protected override int GetTotalItemsCount()
        {
            return GetAllChecklistListModels(new ChecklistSearchParameters(string.Empty))
                .Count;
        }

        private List<ChecklistListItemModel> GetAllChecklistListModels(ChecklistSearchParameters
            checklistSearchParameters)
        {
            // The sort order goes to the manager only for the Standard and OrderSpecific sources;
            // the history branch filters the cached items without passing any sorting info.
            var sortingInfo = GetSortingInfo();
            List<ChecklistListItemModel> allChecklistListModels = null;
            // A source type without a case here leaves the result null.
            switch (_sourceType)
            {
                case ChecklistSourceType.Standard:
                    allChecklistListModels =
                        _checklistManager.GetStandardChecklistsForOrder(_orderId, sortingInfo,
                            checklistSearchParameters);
                    break;

                case ChecklistSourceType.OrderSpecific:
                    var specificSearch = string.Empty;
                    allChecklistListModels =
                        _checklistManager.GetOrderSpecificChecklistsForOrder(_orderId, sortingInfo,
                            specificSearch, checklistSearchParameters);
                    break;

                case ChecklistSourceType.EquipmentHistory:
                    allChecklistListModels = _historicalData?.Items != null
                        ? _checklistManager.FilterChecklists(_historicalData.Items, checklistSearchParameters).ToList()
                        : null;
                    break;
            }

            return allChecklistListModels;
        }

        /// <summary>
        /// Passed as the callback to the add and name screens. The list is refreshed first so that
        /// the new checklist is in Items. For Copy or Add, the first returned id is selected and
        /// opened; for example, ids [42] open checklist 42. An empty id list gives 0, no item
        /// matches, and OnEditItemCommand receives null, which skips navigation outside history
        /// mode.
        /// </summary>
        public async Task OnItemsChanged(List<int> updatedItemIds, ChecklistNameViewModel.NavigationMode mode)
        {
            await UpdateItemsAsync(true);

            if (mode == ChecklistNameViewModel.NavigationMode.Copy ||
                mode == ChecklistNameViewModel.NavigationMode.Add)
            {
                var createdChecklistId = updatedItemIds.FirstOrDefault();
                var viewModel = Items.FirstOrDefault(model => model.Id == createdChecklistId);

                SelectedItem = viewModel;
                await OnEditItemCommand(viewModel);
            }
        }

        /// <summary>
        /// Sends each item-menu id to its action; ids without a case here go to the base
        /// implementation.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, ChecklistItemViewModel itemViewModel)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.ChecklistListItemConformityDeclaration:
                    await OpenDeclarationOfConformity();
                    break;
                
                case MenuItemModelId.ChecklistListItemEditProperties:
                    // The stored comment is fetched here and handed to the name screen in edit
                    // mode, together with OnItemsChanged so that the list refreshes afterwards.
                    var comment = _checklistManager.GetCommentForChecklist(itemViewModel.Id);
                    await Navigation.NavigateToAsync<ChecklistNameViewModel, ChecklistNameViewModel.NavigationData>(
                        ChecklistNameViewModel.NavigationData.EditMode(itemViewModel.Model, comment, OnItemsChanged));
                    break;

                case MenuItemModelId.ChecklistListItemCopy:
                    string copyName;
                    // There are two copy paths. With timestamp naming the copy is made at once and
                    // then opened. Otherwise a copy name is proposed and the name screen opens in
                    // copy mode; the copy is made from there and reported back through
                    // OnItemsChanged.
                    if (SharedPreferences.NameChecklistWithTimestamp)
                    {
                        copyName = _checklistManager.GenerateTimestampName();
                        var id = _checklistManager.CopyChecklist(itemViewModel.Id, copyName);

                        // Refreshing before the lookup makes sure the new copy's row exists in
                        // Items.
                        await UpdateItemsAsync(true);

                        var viewModel = Items.FirstOrDefault(model => model.Id == id);
                        await OnEditItemCommand(viewModel);
                    }
                    else
                    {
                        // The titles come from the current Items, which is built with the active
                        // search, together with the source title and order id, so that
                        // GenerateCopyName can build the proposed name.
                        var names = Items.Select(viewModel => viewModel.Title).ToArray();
                        copyName = _checklistManager.GenerateCopyName(itemViewModel.Title, names, _orderId);

                        await Navigation.NavigateToAsync<ChecklistNameViewModel, ChecklistNameViewModel.NavigationData>(
                            ChecklistNameViewModel.NavigationData.CopyMode(itemViewModel.Model, copyName,
                                OnItemsChanged));
                    }

                    break;

                case MenuItemModelId.ChecklistListItemDelete:
                {
                    // Deletion happens only when the dialog returns true; RemoveItem then drops
                    // just that row without reloading the whole list.
                    var deleteConfirmed = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null,
                        SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    if (deleteConfirmed)
                    {
                        _checklistManager.DeleteChecklist(itemViewModel.Model);
                        await RemoveItem(itemViewModel);
                    }

                    break;
                }

                case MenuItemModelId.ChecklistListItemTakePicture:
                    // A null result means no photo was taken, so the menu action ends without
                    // navigating.
                    var data = await _takePictureService.TakePhoto();
                    if (data == null)
                        return;

                    // The photo is passed as a picture document for this order and linked to the
                    // checklist id, and the document details screen opens with it.
                    var parameters = SingleDocumentDetailsParameters.CreateParameters(_orderId, DocumentType.Picture,
                        data.Image, itemViewModel.Id);
                    await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
                    break;

                case MenuItemModelId.ChecklistListItemSignature:
                    // The signature menu for this order also sets the popup height through its
                    // item count. OnSignatureSelected receives the checklist id back as its
                    // modelId.
                    var signatureMenuModels =
                        MenuController.GetMenuItems(new SignatureMenuParameters(MenuId.SignatureMenu, _orderId, true));
                    var menuItemCount = signatureMenuModels.Length;

                    var signaturePopupParameters = new SignaturePopupParameters(
                        signatureMenuModels,
                        OnSignatureSelected,
                        itemViewModel.Id)
                    {
                        IsSignedByUser = itemViewModel.HasUserSignature,
                        IsSignedByCustomer = itemViewModel.HasCustomerSignature,
                        HasNoSignatureReason = itemViewModel.HasNoSignatureReason
                    };

                    await Dialog.ShowPopupAsync<SignaturePopupViewModel, SignaturePopupParameters>(
                        signaturePopupParameters, PopupStyles.Menu(menuItemCount), true);
                    break;

                case MenuItemModelId.ChecklistListItemShowDocuments:
                    var data2 = new DocumentsListViewModel.NavigationData(_orderId)
                    {
                        ChecklistId = itemViewModel.Id
                    };
                    await Navigation.NavigateToAsync<DocumentsListViewModelOrder, DocumentsListViewModel.NavigationData>(
                        data2);
                    break;

                case MenuItemModelId.ChecklistListItemReport:
                    // History reports go through the equipment history handler with the
                    // installation id; otherwise the report screen opens in view mode for this
                    // order.
                    if (IsHistoryMode)
                    {
                        await _equipmentHistoryMenuHandler.Handle(MenuItemModelId.ChecklistListItemReport,
                            itemViewModel.InstallationId, itemViewModel.Id);
                    }
                    else
                    {
                        await Navigation.NavigateToAsync<ChecklistReportViewModel,
                            ChecklistReportViewModel.NavigationData>(
                            new ChecklistReportViewModel.NavigationData(_orderId, itemViewModel.Id,
                                itemViewModel.Title, viewMode: true));
                    }

                    break;
                default:
                    await base.ProcessListItemMenuAsync(menuItem, itemViewModel);
                    break;
            }
        }

        private async Task OpenDeclarationOfConformity()
        {
            await Navigation.NavigateToAsync<ChecklistItemConformityViewModel,
                ChecklistItemConformityViewModelParameters>(
                new ChecklistItemConformityViewModelParameters(_orderId));
        }

        /// <summary>
        /// The list is reloaded only when the document screen reports a change; a null result
        /// counts as unchanged.
        /// </summary>
        public async Task ReactivateAsync(DocumentDetailsViewModel.ScreenResult screenResult)
        {
            await OnReactivateAsync();

            if (screenResult?.IsChanged == true)
            {
                await UpdateItemsAsync(true);
            }
        }

        /// <summary>
        /// The popup is closed first. The row is found by the id passed through the popup
        /// parameters. UserSignature maps to Checklist_User and every other choice maps to
        /// Checklist_Customer.
        /// </summary>
        private async Task OnSignatureSelected(ContentViewModel viewModel,
            MenuItemModelId selectedModelId, int modelId)
        {
            await Dialog.ClosePopupAsync();

            var model = Items.First(x => x.Id == modelId);
            var signatureType = selectedModelId == MenuItemModelId.UserSignature
                ? SignatureType.Checklist_User
                : SignatureType.Checklist_Customer;

            var navData = new SingleSignatureParameters(signatureType, model.Id, model.OrderId, model.ChecklistName);
            await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(navData);
        }

        /// <summary>
        /// Cancelled results are ignored, and only a SingleSignatureParameters context, as built in
        /// OnSignatureSelected, is acted on.
        /// </summary>
        public async Task ReactivateAsync(SignatureViewModel.ScreenResult signatureResult)
        {
            await OnReactivateAsync();

            if (!signatureResult.IsCancelled)
            {
                if (signatureResult.Context is SingleSignatureParameters parameters)
                {
                    await HandleSignatureResult(parameters.SignatureType, signatureResult, parameters.EntityId);
                }
            }
        }

        /// <summary>
        /// Brings the checklist's finished state in line with its signatures and items. A user
        /// signature counts as missing only when Settings.RettigheterFlags.SignaturKreves is set
        /// and no user signature date is stored. A customer signature counts as missing only when
        /// the checklist requires one and has no customer date. A signature captured by this result
        /// covers a missing signature of its own type.
        /// </summary>
        private async Task HandleSignatureResult(SignatureType signatureType, SignatureViewModel.ScreenResult result,
            int checklistId)
        {
            var signatureByUser = signatureType == SignatureType.Checklist_User && result.IsSigned;

            // The checklist is read again through the repository to get its signature dates, items
            // and finished flag.
            var checklistContentModel =
                _checklistItemManager.GetChecklistById(checklistId, _checklistRepository);

            var signatureByCustomer = signatureType == SignatureType.Checklist_Customer && result.IsSigned;

            var missingUserSignature = Settings.RettigheterFlags.SignaturKreves
                                       && !checklistContentModel.SignatureDateUser.HasValue;
            var missingCustomerSignature =
                checklistContentModel.CustomerSignatureRequired
                && !checklistContentModel.SignatureDateCustomer.HasValue;

            var allItemsAreDone = checklistContentModel.Items.All(model => model.IsDone);

            // For example, suppose a user signature is required and missing, no customer signature
            // is required, and all items are done. A signed user result then makes this true. Any
            // unfinished item makes it false whatever the signatures are.
            var checklistCanBeFinished = (!missingCustomerSignature || signatureByCustomer) &&
                                         (!missingUserSignature || signatureByUser) &&
                                         allItemsAreDone;

            // The two branches cannot both run because they need opposite values of
            // checklistCanBeFinished; each one reloads the list only when it changes the state.
            if (checklistContentModel.IsFinished && !checklistCanBeFinished)
            {
                _checklistManager.UnfinishChecklist(checklistContentModel, _checklistRepository);
                await UpdateItemsAsync(true);
            }

            if (!checklistContentModel.IsFinished && checklistCanBeFinished)
            {
                _checklistManager.FinishChecklist(checklistContentModel, _checklistRepository);
                await UpdateItemsAsync(true);
            }
        }

        /// <summary>
        /// The item is selected in every case. In history mode the report opens through the
        /// handler. Otherwise the content screen opens only for a non-null, unlocked item, so
        /// tapping a locked item only selects it.
        /// </summary>
        private async Task OnEditItemCommand(ChecklistItemViewModel checklistItem)
        {
            SelectedItem = checklistItem;

            if (IsHistoryMode)
            {
                await _equipmentHistoryMenuHandler.Handle(MenuItemModelId.ChecklistListItemReport,
                    checklistItem.InstallationId, checklistItem.Id);
            }
            else if (checklistItem != null && !checklistItem.IsLocked)
            {
                await ShowChecklistContent(checklistItem);
            }
        }
        /// <summary>
        /// The source type and installation id are passed along with the ids and title to the
        /// content screen.
        /// </summary>
        private async Task ShowChecklistContent(ChecklistItemViewModel model)
        {
            await Navigation.NavigateToAsync<CommonItemContentChecklistViewModel, CommonItemContentViewModel.NavigationData>(
                new CommonItemContentChecklistViewModel.NavigationDataChecklist
                {
                    OrderId = _orderId,
                    ChecklistId = model.Id,
                    Title = model.Title,
                    SourceType = _sourceType,
                    InstallationId = model.InstallationId
                });
        }

        /// <summary>
        /// The passed change list is not read; the two collectors decide what happens. When any
        /// checklist id was affected, only those rows are updated and the buttons are recomputed.
        /// An order change on its own only recomputes the buttons.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var orderChanges = _orderChangesCollector.GetChanges().Any();
            var checklistChanges = _checklistChangesCollector.GetAffectedIds();

            if (checklistChanges != null)
            {
                if (checklistChanges.Any(x => x.Value.Any()))
                {
                    await ProcessDatabaseChangesUpdateIndividualItems(checklistChanges, false);
                    UpdateFloatingButtonsVisibility();
                    return;
                }
            }

            if (orderChanges)
                UpdateFloatingButtonsVisibility();
        }

        /// <summary>
        /// The add button needs an order that is neither finished nor finished-but-unsigned, not
        /// free, not locked, and without unfinished mandatory points; a locked order counts the
        /// same as unfinished points here. For example, an open, unlocked, non-free order with
        /// every mandatory point done shows the button. The conformity button needs at least one
        /// listed checklist that passes CanAddDeclarationOfConformity.
        /// </summary>
        private void UpdateFloatingButtonsVisibility()
        {
            // History mode, a missing context or an order that failed to load hides both buttons.
            if (Context != null && !IsHistoryMode && _order != null)
            {
                var isOrderSignedAndFinished = _order.IsFinished || _order.FinishedNotSigned;
                var orderIsFree = _orderManager.IsOrderFree(_orderId);
                var orderHasUnfinishedMandatoryPoints =
                    _orderManager.IsOrderLocked(_orderId) ||
                    _checklistManager.OrderHasUnfinishedMandatoryPoints(_orderId);

                var isOrderOwner = _order.IsMainParticipant;

                IsAddButtonVisible = !isOrderSignedAndFinished && !orderHasUnfinishedMandatoryPoints && !orderIsFree;
                IsDeclarationOfConformityButtonVisible = Items != null &&
                                                         Items.Any(x => _checklistManager
                                                             .CanAddDeclarationOfConformity(isOrderOwner, false,
                                                                 IsHistoryMode, x.Model));
            }
            else
            {
                IsAddButtonVisible = false;
                IsDeclarationOfConformityButtonVisible = false;
            }
        }

        /// <summary>
        /// The refresh entry reloads history from the source and rebuilds the list, and does
        /// nothing outside history mode; every other entry goes to the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            if (menuItem.MenuId == MenuItemModelId.EquipmentHistoryRefresh)
            {
                if (IsHistoryMode)
                {
                    await LoadHistoryChecklists(true);
                    await UpdateItemsAsync(true);
                }
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            // The history flag is included so the page menu can differ between history and order
            // lists.
            return new ChecklistMenuParameters(MenuId.ChecklistListMenu, _orderId, IsHistoryMode);
        }

        protected override MenuParameters GetListItemMenuParameters(ChecklistItemViewModel itemViewModel)
        {
            var showAddNewCommentToChecklist = !(string.IsNullOrEmpty(string.Empty));
            return new ChecklistListItemMenuParameters(MenuId.ChecklistListItemContextMenu, itemViewModel.Model, IsHistoryMode,
                showAddNewCommentToChecklist);
        }

        /// <summary>
        /// The list is built once and cached in SortingFieldList, so later calls return the first
        /// result. Name is always offered; date and employee are offered only outside history mode.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            if (SortingFieldList == null)
            {
                SortingFieldList = new List<SortingField>
                {
                    new SortingField(SortingFieldId.ChecklistList_Name, SharedStrings.ChecklistList_Name)
                };

                if (!IsHistoryMode)
                {
                    SortingFieldList.Add(new SortingField(SortingFieldId.ChecklistList_Date,
                        SharedStrings.ChecklistList_Date));
                    SortingFieldList.Add(new SortingField(SortingFieldId.ChecklistList_Employee,
                        SharedStrings.ChecklistList_Employee));
                }
            }

            return SortingFieldList;
        }

        /// <summary>
        /// Each sorting id maps to one ChecklistItemViewModel property name in the requested
        /// direction; an id without a case gives an empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
            SortingOrder direction)
        {
            var fieldDescriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.ChecklistList_Name:
                    fieldDescriptors.Add(
                        new FieldDescriptor(nameof(ChecklistItemViewModel.Title), direction));
                    break;

                case SortingFieldId.ChecklistList_Date:
                    fieldDescriptors.Add(new FieldDescriptor(nameof(ChecklistItemViewModel.SignatureDateAsDateTime),
                        direction));
                    break;

                case SortingFieldId.ChecklistList_Employee:
                    fieldDescriptors.Add(
                        new FieldDescriptor(nameof(ChecklistItemViewModel.EmployeeChecklistName), direction));
                    break;
            }

            return fieldDescriptors;
        }

        /// <summary>
        /// Builds a fresh row for a single checklist id; when the manager finds no checklist for
        /// the key, null is returned.
        /// </summary>
        protected override ChecklistItemViewModel GetUpdatedModelByKey(int key)
        {
            var model = _checklistManager.GetChecklistsById(key);
            if (model != null)
                return new ChecklistItemViewModel(this, model);

            return null;
        }

        private async Task AddNew()
        {
            // The add screen receives OnItemsChanged, so a newly added checklist is selected and
            // opened when that screen reports back.
            await Navigation.NavigateToAsync<ChecklistAddViewModel, ChecklistAddViewModel.NavigationData>(
                new ChecklistAddViewModel.NavigationData(_orderId, OnItemsChanged));
        }

        /// <summary>
        /// The order constructor sets the order, source type and mandatory-points flag and leaves
        /// EquipmentId at 0. The equipment constructor sets only EquipmentId, which leaves OrderId
        /// at 0 and SourceType at its default.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(int idOrdre, ChecklistSourceType sourceType, bool hasUnfinishedMandatoryPoints = false)
            {
                OrderId = idOrdre;
                SourceType = sourceType;
                HasUnfinishedMandatoryPoints = hasUnfinishedMandatoryPoints;
            }

            public NavigationData(int equipmentId)
            {
                EquipmentId = equipmentId;
            }

            public ChecklistSourceType SourceType { get; set; }
            public int OrderId { get; set; }
            /// <summary>
            /// Get-only, so only the equipment constructor can set it.
            /// </summary>
            public int EquipmentId { get; }
            public bool HasUnfinishedMandatoryPoints { get; set; }

            /// <summary>
            /// Sets SourceType after construction because the equipment constructor leaves it at
            /// its default value.
            /// </summary>
            public static NavigationData EquipmentHistoryMode(int equipmentId) =>
                new NavigationData(equipmentId)
                {
                    SourceType = ChecklistSourceType.EquipmentHistory
                };
        }
    }
}
