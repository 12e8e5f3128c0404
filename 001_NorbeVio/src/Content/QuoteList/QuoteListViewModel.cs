/*
 * Drives the quote list screen. It loads quotes from the quote manager into item view models,
 * filtered by the search text only while search is active, and hands changed QuoteOrder ids to the
 * base per-item update, which gets rebuilt items from GetUpdatedModelByKey. Taps open the quote
 * menu, and list and context menu picks lead to map, reject, delete, print or accept flows. Print
 * and accept both go through QuoteSharedUI.OpenReportScreenAsync, reusing one summary report view
 * model built in the constructor. On initialization it loads the items first, then may open the
 * quote named in the navigation context, then sets the add button's visibility from settings.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Map;
using NorbeVio.Content.OrderDetails;
using NorbeVio.Content.QuoteMenu;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.RejectOrder;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Sync;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Wizards.OrderWizard;
using NorbeVio.Dal.Interfaces;
using Newtonsoft.Json;
using NorbeVio.Core.Services.Map;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Core.Services.DocumentConverter;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NorbeVio.Core.Navigation;
using System;

namespace NorbeVio.Content.QuoteList
{
    [MasterViewModel]
    public class QuoteListViewModel : ListViewModelEx<QuoteListItemViewModel, QuoteListViewModel.NavigationData>
    {
        /// <summary>
        /// Context passed when navigating to this list; a nonzero QuoteOrderToOpenId makes
        /// OnInitializeAsync open that quote once the items are loaded.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Zero, the default, means no quote is opened automatically.
            /// </summary>
            public int QuoteOrderToOpenId { get; set; }

            public NavigationData()
            {

            }

            /// <summary>
            /// Builds a context that opens the given quote's menu right after the list loads.
            /// </summary>
            public static NavigationData OpenQuoteMenu(int quoteOrderId)
            {
                return new NavigationData
                {
                    QuoteOrderToOpenId = quoteOrderId,
                };
            }

        }

        /// <summary>
        /// JsonIgnore keeps these service references out of Newtonsoft JSON serialization of the
        /// view model, so only screen state is written.
        /// </summary>
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly IQuoteManager _quoteManager;
        [JsonIgnore]
        private readonly SyncManager _syncManager;
        [JsonIgnore]
        private readonly IOrderWizardLauncher _orderWizardLauncher;
        [JsonIgnore]
        private readonly IMapService _mapService;

        [JsonIgnore]
        private readonly QuoteListSearchBarViewModel _searchBarViewModel;

        [JsonIgnore] private IDialogService _dialogService;

        public QuoteListViewModel(
            IQuoteOrderManager quoteOrderManager,
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IQuoteManager quoteManager,
            IMapService mapService,
            SyncManager syncManager,
            IOrderWizardLauncher orderWizardLauncher,
            IFileRepository fileRepository,
            IOrderManager orderManager,
            IReportQuoteSummaryRepository reportQuoteSummaryRepository,
            ITerminologyManager terminologyManager,
            IExtendedMessagingService phoneMessaging,
            IDocumentConverterService documentConverterService,
            IEmployeeManager employeeManager,
            IDialogService dialogService,
            ICategoryManager categoryManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _quoteOrderManager = quoteOrderManager;
            _quoteManager = quoteManager;
            _mapService = mapService;
            _syncManager = syncManager;
            _orderWizardLauncher = orderWizardLauncher;
            _dialogService = dialogService;
            // The collector registered here for the QuoteOrder table is what
            // ProcessDatabaseChanges reads its affected ids from.
            _quoteChanges = SubscribeTableChanges("QuoteOrder");

            NavigationBarVM.Title = SharedStrings.QuoteList_Title;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowPageMenuButton = true;
            NavigationBarVM.ShowTimerButton = false;

            _searchBarViewModel = new QuoteListSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
            };

            // The command runs AddNewCommandHandler, which starts the new-quote wizard.
            AddNewCommand = new CustomCommand(AddNewCommandHandler);

            // Built once and shared by every print and accept action, so over-limit approvals
            // generate their report through this same instance.
            _quoteSummaryReportViewModel = new QuoteSummaryReportViewModel(menuController, settingsManager, fileRepository, orderManager, quoteOrderManager, reportQuoteSummaryRepository, terminologyManager, phoneMessaging, sharedPreferences, documentConverterService, employeeManager, categoryManager);
        }

        public ICommand AddNewCommand { get; set; }

        /// <summary>
        /// Backing field for IsAddButtonVisible, which is set only at the end of OnInitializeAsync.
        /// </summary>
        private bool _isAddButtonVisible;

        public bool IsAddButtonVisible
        {
            get => _isAddButtonVisible;
            set => SetField(ref _isAddButtonVisible, value);
        }

        public override SearchBarViewModelBase SearchBarVM => _searchBarViewModel;

        /// <summary>
        /// Calls the base setup first, then wires the bar's scan action to LaunchScanCommand.
        /// </summary>
        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();
            _searchBarViewModel.ScanCommand = LaunchScanCommand;
            
        }

        private readonly QuoteSummaryReportViewModel _quoteSummaryReportViewModel;

        private TableChangeCollector _quoteChanges;
        /// <summary>
        /// The changes argument is not read; the ids come from the QuoteOrder collector. Items are
        /// updated only when some entry holds at least one id, so a result like {QuoteOrder: []}
        /// triggers no refresh.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var collection = _quoteChanges.GetAffectedIds();

            // GetAffectedIds may return null, which is treated as nothing to update.
            if (collection != null)
            {
                if (collection.Any(x => x.Value.Any()))
                {
                    await ProcessDatabaseChangesUpdateIndividualItems(collection);
                }
            }
        }

        /// <summary>
        /// Rebuilds one list item from the latest quote data; a key whose quote is no longer found,
        /// such as a deleted quote, yields null.
        /// </summary>
        protected override QuoteListItemViewModel GetUpdatedModelByKey(int key)
        {
            var quoteModel = _quoteManager.GetQuoteModel(key);
            if (quoteModel == null) return null;
            var vm = new QuoteListItemViewModel(this, quoteModel);
            return vm;
        }

        /// <summary>
        /// The order matters: Items must be loaded before the context's quote id can be looked up
        /// in them.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            await UpdateItemsAsync();

            // Context can be null when the screen is opened without navigation data.
            if (Context != null && Context.QuoteOrderToOpenId != 0)
            {
                // The quote opens only if it is among the loaded items; an id missing from the
                // list is ignored silently.
                var quoteListItemViewModel = Items.FirstOrDefault(model => model.Id == Context.QuoteOrderToOpenId);
                if (quoteListItemViewModel != null)
                {
                    await ProcessItemTappedAsync(quoteListItemViewModel);
                }
            }

            // Quote creation must be allowed and at least one order type must accept quotes. For
            // example, QuoteCreateAllowed true with all three QuoteAllowOn flags false hides the
            // button.
            IsAddButtonVisible = Settings.QuoteCreateAllowed &&
                (Settings.QuoteAllowOnWorkOrders || Settings.QuoteAllowOnInstallationOrders || Settings.QuoteAllowOnRepairOrders);
                
        }

        /// <summary>
        /// Replaces Items with a new collection on each call instead of changing it in place. An
        /// empty string is passed when search is not activated, even if the bar still holds text.
        /// The work is synchronous, so an already completed task is returned.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            IEnumerable<QuoteListItemViewModel> quotes = _quoteManager.GetQuotes(NavigationBarVM.SearchActivated ? _searchBarViewModel.SearchText : "")
                 .Select(quoteModel => new QuoteListItemViewModel(this, quoteModel));

            Items = new ObservableCollection<QuoteListItemViewModel>(quotes);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Starts the wizard with default parameters and this view model as the caller.
        /// </summary>
        private async Task AddNewCommandHandler()
        {
            await _orderWizardLauncher.RunWizardNewQuoteFlow(new OrderWizardLauncherParameters(), this);
        }

        /// <summary>
        /// The list is built on the first call and cached in SortingFieldList, so later calls
        /// return the same instance.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
            {
                new SortingField(SortingFieldId.QuoteList_QuoteNumber, SharedStrings.QuoteList_QuoteNo),
                new SortingField(SortingFieldId.QuoteList_CustomerName, SharedStrings.QuoteList_CustomerName),
                new SortingField(SortingFieldId.QuoteList_WorkLocation, SharedStrings.QuoteList_WorkLocation),
                new SortingField(SortingFieldId.QuoteList_CreationDate, SharedStrings.QuoteList_CreationDate),
                new SortingField(SortingFieldId.QuoteList_ExpiryDate, SharedStrings.QuoteList_ExpiryDate)
            });
        }

        /// <summary>
        /// Turns a sort choice into column descriptors that all share one direction. Work location
        /// sorts by WorkAddress1, then WorkAddress2. An id not listed here gives an empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var result = new List<FieldDescriptor>();
            switch (sortingId)
            {
                case SortingFieldId.QuoteList_QuoteNumber:
                    result.Add(new FieldDescriptor("QuoteNumber", direction));
                    break;
                case SortingFieldId.QuoteList_CustomerName:
                    result.Add(new FieldDescriptor("CustomerName", direction));
                    break;
                case SortingFieldId.QuoteList_WorkLocation:
                    result.Add(new FieldDescriptor("WorkAddress1", direction));
                    result.Add(new FieldDescriptor("WorkAddress2", direction));
                    break;
                case SortingFieldId.QuoteList_CreationDate:
                    result.Add(new FieldDescriptor("CreationDate", direction));
                    break;
                case SortingFieldId.QuoteList_ExpiryDate:
                    result.Add(new FieldDescriptor("ExpiryDate", direction));
                    break;
            }
            return result;
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            // The customer position entry shows a pin for every loaded item; any other entry is
            // left to the base class.
            if (menuItem.MenuId == MenuItemModelId.QuoteList_QuoteListCustomerPosition)
            {
                // Uses Items, so when a search is active only the filtered quotes appear on the
                // map.
                var locationrModels = Items.Select(itemViewModel =>
                    new BaseLocationViewModel(itemViewModel.Model.QuoteId, itemViewModel.Model.WorkplaceLatitude,
                        itemViewModel.Model.WorkplaceLongitude, itemViewModel.CustomerAddress,
                        itemViewModel.Model.Name, _mapService.GetAvailableAddresses(itemViewModel.Model.WorkplaceAddress1,
                            itemViewModel.Model.WorkplaceAddress2, itemViewModel.Model.WorkplaceStreetNo, itemViewModel.Model.WorkplacePostcode,
                            itemViewModel.Model.WorkplaceAddressName, itemViewModel.Model.WorkplaceAddress3,
                            itemViewModel.Model.WorkplaceAddress4))).ToList();

                await Navigation.NavigateToAsync<MultiPinMapViewModel, BaseMapViewModel.NavigationData>(
                    new BaseMapViewModel.NavigationData(locationrModels));
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, QuoteListItemViewModel model)
        {
            // The tapped row becomes the selected item before any action runs, whatever the menu
            // entry is.
            SelectedItem = model;
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuoteList_QuoteCustomerLocation:
                    // Same location data as the multi-pin map, but only for this one quote.
                    var locationModel = new BaseLocationViewModel(model.Model.QuoteId, model.Model.WorkplaceLatitude, model.Model.WorkplaceLongitude,
                        model.CustomerAddress, model.Model.Name, _mapService.GetAvailableAddresses(model.Model.WorkplaceAddress1,
                            model.Model.WorkplaceAddress2, model.Model.WorkplaceStreetNo, model.Model.WorkplacePostcode,
                            model.Model.WorkplaceAddressName, model.Model.WorkplaceAddress3, model.Model.WorkplaceAddress4));
                    await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(
                        new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel>() { locationModel }));
                    break;
                case MenuItemModelId.QuoteList_Delete:
                    // The quote is deleted only if the user confirms with OK; Cancel leaves it
                    // unchanged.
                    if (await Dialog.ShowMessage(SharedStrings.QuoteList_DeleteQuoteQuestion, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                    {
                        _quoteManager.DeleteQuote(model.Model);
                    }
                    break;
                case MenuItemModelId.QuoteList_Reject:
                    await Navigation.NavigateToAsync<RejectOrderViewModel, RejectOrderViewModel.NavigationData>(
                        new RejectOrderViewModel.NavigationData(model.Model.QuoteId, GeneralModeType.QuoteMode));
                    break;
                case MenuItemModelId.QuoteList_Print:
                    // Print mode: not accept mode, and the price limit is never checked.
                    await QuoteSharedUI.OpenReportScreenAsync(model.Model.QuoteId, false, _quoteOrderManager, _syncManager, this, _dialogService, SettingsManager, false, _quoteSummaryReportViewModel);
                    break;
                case MenuItemModelId.QuoteList_Accept:
                    // Accept mode checks the price limit unless the quote's amount limit status is
                    // already Accepted. For example, a Pending quote is checked again, while an
                    // Accepted one goes straight on to the report.
                    await QuoteSharedUI.OpenReportScreenAsync(model.Model.QuoteId, true, _quoteOrderManager, _syncManager, this, _dialogService, SettingsManager, model.Model.AmountLimitExceededStatus != QuoteOrderAmountLimitExceededStatus.Accepted, _quoteSummaryReportViewModel);
                    break;
            }
        }

        /// <summary>
        /// The base handling runs before the quote menu opens for the tapped quote's id.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(QuoteListItemViewModel selectedViewModel)
        {
            await base.ProcessItemTappedAsync(selectedViewModel);
            await Navigation.NavigateToAsync<QuoteMenuViewModel, QuoteMenuViewModel.NavigationData>(
                new QuoteMenuViewModel.NavigationData(selectedViewModel.Model.QuoteId));
        }

        protected override string ListItemNamePlural => SharedStrings.QuoteList_ListItemName_Pl;
        protected override string ListItemNameSingular => SharedStrings.QuoteList_ListItemName_Si;

        /// <summary>
        /// Item menus get the quote model so the menu can depend on that quote's data.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(QuoteListItemViewModel itemViewModel)
        {
            return new Bll.Menu.Parameters.QuoteListMenuItemParmeters(itemViewModel.Model);
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.QuoteListContextMenu);
        }
    }
}
