/*
 * Runs the hours-and-costs list screen for one order. The screen shows either the order's own
 * entries or, when the order is linked to a quote that has entries, the quote's entries. Selecting
 * a filter group sets quote mode, and that one flag then drives button visibility, the search-bar
 * pickers, the sorting fields, the item source and which table-change collector is read. Copying
 * quote entries to the order is a chain: a stack of ids is popped one per details-screen visit,
 * and the next id is popped when that screen returns without cancelling. Moving an entry to
 * another order saves a copy on the target order and, for a saved entry with a nonzero amount,
 * adds an offsetting negative entry on this order.
 */
using ViewMode = NorbeVio.Content.HoursAndCostsDetails.ViewMode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.QuickList;
using NorbeVio.Content.QuickList.AddToOrder;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Content.QuoteHoursEdit;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.Timer;
using NorbeVio.Content.TravelLog;
using NorbeVio.Content.TravelLog.Credentials;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.HoursAndCosts;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;
using Plugin.DeviceInfo;
using NorbeVio.Bll.Converters;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Core.Helpers;


namespace NorbeVio.Content.HoursAndCostsList
{
    /// <summary>
    /// Accepts results from the details screen and from the quick-list picker through the two
    /// ReactivateAsync overloads. NavigationData is the base class's context type and is read here
    /// as Context.
    /// </summary>
    [MasterViewModel]
    public class HoursAndCostsListViewModel :
        MovableListViewModel<HoursAndCostsListItemViewModel, HoursAndCostsListViewModel.NavigationData>,
        IAcceptsResult<HoursAndCostDetailsViewModel.ScreenResult>, IAcceptsResult<QuickListListViewModel.ScreenResult>
    {
        /// <summary>
        /// The injected managers are marked JsonIgnore so they are left out of JSON serialization
        /// of the view model.
        /// </summary>
        [JsonIgnore]
        private readonly IHoursAndCostsManager _hoursAndCostsManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly IIncomeCategoryManager _incomeCategoryManager;

        [JsonIgnore]
        private readonly IChecklistManager _checklistManager;

        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;

        [JsonIgnore]
        private readonly IQuoteOrderHoursAndCostsManager _quoteOrderHoursAndCostsManager;

        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;

        [JsonIgnore]
        private readonly IQuicklistManager _quicklistManager;

        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        /// <summary>
        /// Created once in the constructor and returned by SearchBarVM. SetSearchBarElements fills
        /// its pickers again on each mode change, so its selections live across switches.
        /// </summary>
        private readonly HoursAndCostListSearchBarViewModel _hcSearchVM;

        /// <summary>
        /// Synthetic "all income categories" entry with ID 0 and no IdBaksystem. It is created once
        /// and inserted at the head of the income-category picker in quote mode, so the same
        /// instance is reused every time.
        /// </summary>
        private readonly IncomeCategoryViewModel _allIncomeCategory;

        /// <summary>
        /// Loaded in OnInitializeAsync before UpdateFilterGroups runs. Everything that reads
        /// QuoteOrderId, PlannedHours or Id depends on it being set first.
        /// </summary>
        private OrderModel _order;

        /// <summary>
        /// Pending quote entry ids to copy into the order. The top of the stack is popped for each
        /// details-screen visit, and ReactivateAsync pops the next one until the stack is empty or
        /// the user cancels.
        /// </summary>
        private Stack<int> _idsMarkedToBeMoved;
        /// <summary>
        /// Sorting field and direction in effect before the last filter-group switch.
        /// UpdateCurrentGroup uses them so that switching back restores the previous mode's
        /// sorting.
        /// </summary>
        private SortingFieldId? _previousSorting;
        private SortingOrder? _previousSortingOrder;

        /// <summary>
        /// One collector per table: order entries and quote entries. ProcessDatabaseChanges reads
        /// only the collector that matches the active mode.
        /// </summary>
        private TableChangeCollector _hoursChanges;
        private TableChangeCollector _quoteChanges;

        /// <summary>
        /// Floating-button flags are written only by UpdateFloatingButtonsVisibility. SetField
        /// raises the change notification only when the value actually changes.
        /// </summary>
        private bool _isAddButtonVisible;

        public bool IsAddButtonVisible
        {
            get { return _isAddButtonVisible; }
            private set { SetField(ref _isAddButtonVisible, value); }
        }

        private bool _isAddMultipleButtonVisible;

        public bool IsAddMultipleButtonVisible
        {
            get { return _isAddMultipleButtonVisible; }
            private set { SetField(ref _isAddMultipleButtonVisible, value); }
        }

        private bool _isQuickListAddToOrderButtonVisible;

        public bool IsQuickListAddToOrderButtonVisible
        {
            get { return _isQuickListAddToOrderButtonVisible; }
            private set { SetField(ref _isQuickListAddToOrderButtonVisible, value); }
        }

        private bool _isTravelLogButtonVisible;

        public bool IsTravelLogButtonVisible
        {
            get { return _isTravelLogButtonVisible; }
            private set { SetField(ref _isTravelLogButtonVisible, value); }
        }

        private bool _isHoursReportButtonVisible;

        public bool IsHoursReportButtonVisible
        {
            get { return _isHoursReportButtonVisible; }
            private set { SetField(ref _isHoursReportButtonVisible, value); }
        }

        public ICommand AddNewCommand { get; }

        public ICommand AddToOrderMultipleCommand { get; }

        public ICommand QuickListAddToOrderCommand { get; }

        public ICommand TravelLogCommand { get; }

        public ICommand HoursReportCommand { get; }

        public HoursAndCostsListStatusViewModel StatusVM { get; }

        public QuoteHoursAndCostsInfoBarViewModel QuoteInfoBarViewModel { get; }

        public override SearchBarViewModelBase SearchBarVM => _hcSearchVM;

        protected override string ListItemNamePlural => SharedStrings.HoursAndCosts_Info_Entry_Pl;

        protected override string ListItemNameSingular => SharedStrings.HoursAndCosts_Info_Entry_Si;

        //filters

        private List<RadioButtonModel> _filterGroups;

        /// <summary>
        /// The Order group is always present and comes first. The Quote group is added only when
        /// the linked quote has at least one entry.
        /// </summary>
        public List<RadioButtonModel> FilterGroups
        {
            get { return _filterGroups; }
            private set { SetField(ref _filterGroups, value); }
        }

        private RadioButtonModel _selectedFilterGroup;

        public RadioButtonModel SelectedFilterGroup
        {
            get { return _selectedFilterGroup; }
            set
            {
                // SetField returns false when the same group is selected again, so no refresh
                // happens in that case. The group's Tag must hold a HoursAndCostsListFilterType
                // for the cast to work. The mode is set before UpdateCurrentGroup because every
                // step inside that method branches on IsInQuotesFilterMode.
                if (SetField(ref _selectedFilterGroup, value))
                {
                    IsInQuotesFilterMode = (HoursAndCostsListFilterType) SelectedFilterGroup.Tag ==
                                           HoursAndCostsListFilterType.Quote;
                    UpdateCurrentGroup();
                }
            }
        }

        private bool _isFilterTabVisible;

        /// <summary>
        /// True only when the Quote group exists, meaning there is more than one group to choose
        /// from.
        /// </summary>
        public bool IsFilterTabVisible
        {
            get { return _isFilterTabVisible; }
            private set { SetField(ref _isFilterTabVisible, value); }
        }

        private bool _isInQuotesFilterMode;

        public bool IsInQuotesFilterMode
        {
            get { return _isInQuotesFilterMode; }
            private set { SetField(ref _isInQuotesFilterMode, value); }
        }

        /// <summary>
        /// Ids whose move-to-another-order check failed during a bulk move. UpdateItemsImplAsync
        /// reads this set so that the failure marker stays visible after the item list is rebuilt.
        /// </summary>
        private HashSet<int> _moveToOrderFailedIds = new HashSet<int>();

        /// <summary>
        /// Stores the managers, sets up the navigation bar, creates the child view models and
        /// subscribes the two change collectors. quoteManager and syncManager are only passed on to
        /// the quote info bar.
        /// </summary>
        public HoursAndCostsListViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController, IOrderManager orderManager, IHoursAndCostsManager hoursAndCostsManager,
            ISettingsManager settingsManager, IIncomeCategoryManager incomeCategoryManager,
            TimerMenuController timerMenuController, IChecklistManager checklistManager, ITravelLogManager travelLogManager,
            IQuoteOrderHoursAndCostsManager quoteOrderHoursAndCostsManager, ISalaryCodeManager salaryCodeManager,
            IQuoteManager quoteManager, NorbeVio.Sync.SyncManager syncManager, IQuicklistManager quicklistManager, IInstallationManager installationManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _hoursAndCostsManager = hoursAndCostsManager;
            _orderManager = orderManager;
            _incomeCategoryManager = incomeCategoryManager;
            _checklistManager = checklistManager;
            _travelLogManager = travelLogManager;
            _quoteOrderHoursAndCostsManager = quoteOrderHoursAndCostsManager;
            _salaryCodeManager = salaryCodeManager;
            _quicklistManager = quicklistManager;
            _installationManager = installationManager;

            NavigationBarVM.Title = SharedStrings.Common_HoursAndCosts;
            // The timer button is hidden, but the timer menu command is still assigned to the
            // navigation bar.
            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowSearchButton = true;

            // Kept at index 0 of the income-category list so the picker always has a first entry
            // to fall back to.
            _allIncomeCategory = new IncomeCategoryViewModel(
                new IncomeCategory
                {
                    Name = SharedStrings.HoursAndCostSearch_AllIncomeCategories, ID_IncomeCategory = 0,
                    IdBaksystem = null
                });
            _hcSearchVM = new HoursAndCostListSearchBarViewModel();

            StatusVM = new HoursAndCostsListStatusViewModel(hoursAndCostsManager, settingsManager);

            // The collectors are subscribed in the constructor, so changes are gathered from the
            // moment the view model exists, including changes made on other screens.
            _hoursChanges = SubscribeTableChanges("TidAnnet");
            _quoteChanges = SubscribeTableChanges("QuoteOrderHoursAndCosts");

            QuoteInfoBarViewModel = new QuoteHoursAndCostsInfoBarViewModel(quoteManager, syncManager);

            // Each command wraps one of the async methods below. The context menu calls those same
            // methods for its matching entries.
            AddNewCommand = new CustomCommand(async () => await AddNew());
            AddToOrderMultipleCommand = new CustomCommand(async () => await AddToOrderMultiple());
            QuickListAddToOrderCommand = new CustomCommand(async () => await QuickListAddToOrder());
            TravelLogCommand = new CustomCommand(async () => await OpenTravelLog());
            HoursReportCommand = new CustomCommand(async () => await OpenHoursReport());
        }

        /// <summary>
        /// Order of steps matters here. The order must be loaded before filter groups are built.
        /// The search bar must be activated with its checkbox ticked before UpdateFilterGroups,
        /// because selecting a group reads those settings when it builds search parameters. The
        /// quote info bar needs the loaded QuoteOrderId.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            var orderId = Context.OrderId;

            _order = _orderManager.GetOrderModel(orderId);
           
            ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(orderId);

            // Zero-quantity mode opens the screen with search active and the checkbox ticked. In
            // order mode, GetCurrentSearchParameters turns that into ZeroQuantityOnly.
            if (Context.ShowZeroQuantityItems)
            {
                InitializeSearchBar();
                NavigationBarVM.SearchActivated = true;
                _hcSearchVM.CheckboxStatus = true;
            }

            UpdateFilterGroups();

            // The quote info bar is initialized only when the order is linked to a quote, that is,
            // when QuoteOrderId is greater than 0.
            if (_order.QuoteOrderId > 0)
            {
                await InitializeChildAsync(QuoteInfoBarViewModel,
                    new QuoteHoursAndCostsInfoBarViewModel.NavigationData(_order.QuoteOrderId, null));
            }

            InvalidatePageMenu();
        }

        /// <summary>
        /// The page-menu button is always shown, whatever the mode or lock state.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// Handles a return from the details screen. If a quote-to-order batch is pending, a
        /// non-cancelled result opens the next entry and a cancel drops the rest of the batch.
        /// Otherwise, a nonzero IdForNegativeRecord writes a negative entry on this order for that
        /// record and reloads the list. In every case it then checks whether the zero-quantity
        /// screen should close.
        /// </summary>
        public async Task ReactivateAsync(HoursAndCostDetailsViewModel.ScreenResult result)
        {
            if (_idsMarkedToBeMoved != null && _idsMarkedToBeMoved.Any())
            {
                if (!result.IsCancelled)
                {
                    var id = _idsMarkedToBeMoved.Pop();
                    await MoveItemFromQuoteToOrder(id);
                }
                else
                {
                    _idsMarkedToBeMoved.Clear();
                }
            }
            else if (result != null && result.IdForNegativeRecord != 0)
            {
                // The record is reloaded from the manager, and
                // MoveToAnotherOrder_CreateNegativeEntry saves a copy of it with the amount
                // negated under this order's timelist data.
                var hoursCostModel = _hoursAndCostsManager.GetHoursAndCostById(result.IdForNegativeRecord);
                MoveToAnotherOrder_CreateNegativeEntry(hoursCostModel);
                await UpdateItemsAsync(true);
            }

            await CheckZeroItemsAndClose();
        }

        /// <summary>
        /// Counts the order's entries with no search parameters, so neither the search filters nor
        /// quote mode affect this count.
        /// </summary>
        protected override int GetTotalItemsCount()
        {
            return _hoursAndCostsManager.GetHoursAndCostsList(Context.OrderId, GetSortingFieldId(),
                GetSortingOrder()).Count();
        }

        /// <summary>
        /// Returns early until UpdateFilterGroups has selected a group. Quote entries are built
        /// with the income-category and salary-code managers. Order entries whose id is in
        /// _moveToOrderFailedIds get the failure marker again. Items is replaced as a whole, and
        /// the status view model is then initialized again with the same filters.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            if (SelectedFilterGroup == null) return Task.CompletedTask;

            var searchParams = GetCurrentSearchParameters();

            var itemModels = new List<HoursAndCostsListItemViewModel>();

            if (IsInQuotesFilterMode)
            {
                var quoteHoursAndCostItems = _quoteOrderHoursAndCostsManager
                    .GetQuoteHoursAndCostsByQuoteId(_order.QuoteOrderId, GetSortingInfo(), searchParams)
                    .Select(x => new HoursAndCostsListItemViewModel(x, this, SettingsManager,
                        _incomeCategoryManager, _salaryCodeManager))
                    .ToList();
                itemModels.AddRange(quoteHoursAndCostItems);
            }
            else
            {
                var hoursAndCostItems = _hoursAndCostsManager
                    .GetHoursAndCostsList(Context.OrderId, GetSortingFieldId(), GetSortingOrder(), searchParams)
                    .Select(x =>
                    {
                        var model = new HoursAndCostsListItemViewModel(x, this, SettingsManager);
                        if (_moveToOrderFailedIds.Contains(model.Id))
                        {
                            model.IsMoveToOrderFailedVisible = true;
                        }
                        return model;
                    })
                    .ToList();
                itemModels.AddRange(hoursAndCostItems);
            }
            
            Items = itemModels.ToObservableCollection();
            
            // Search parameters are null when search is inactive, so the salary-code and employee
            // filters passed to the status view fall back to 0.
            StatusVM.Init(Context.OrderId, _order.PlannedHours, searchParams?.SalaryCodeId ?? 0,
                searchParams?.EmployeeId ?? 0);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null when search is inactive, which means no filtering. The single checkbox
        /// means different things by mode. Example: in quote mode with the box ticked,
        /// ZeroQuantityOnly is false and NotMovedOnly is true. In order mode it is the other way
        /// round, so the two flags are never both true.
        /// </summary>
        private HcSearchParameters GetCurrentSearchParameters()
        {
            HcSearchParameters searchParams = null;
            if (NavigationBarVM.SearchActivated)
            {
                searchParams = new HcSearchParameters
                {
                    QuoteFilterMode = IsInQuotesFilterMode
                };

                if (_hcSearchVM.SelectedIncomeCategory != null)
                {
                    searchParams.IncomeCategoryId = _hcSearchVM.SelectedIncomeCategory.Id;
                }

                searchParams.SalaryCodeId = (int) _hcSearchVM.SelectedSalaryCode.Id;
                searchParams.EmployeeId = (int) _hcSearchVM.SelectedEmployee.Id;

                searchParams.ZeroQuantityOnly = !IsInQuotesFilterMode && _hcSearchVM.CheckboxStatus;
                searchParams.NotMovedOnly = IsInQuotesFilterMode && _hcSearchVM.CheckboxStatus;
            }
            return searchParams;
        }

        /// <summary>
        /// The base setup runs first, then the pickers are filled for the current mode.
        /// </summary>
        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();
            
            SetSearchBarElements();
        }

        /// <summary>
        /// Fills the search pickers for the current mode. Quote mode uses income categories when
        /// any exist, and otherwise uses the quote's assigned salary codes. Order mode uses the
        /// order's employees and salary codes, each list headed by an "all" entry with id 0. An
        /// employee or salary-code selection is kept by id when it is still in the new list.
        /// Example: if employee 12 is selected and is still assigned, it stays selected; if
        /// employee 12 is gone, the first entry is selected.
        /// </summary>
        private void SetSearchBarElements()
        {
            _hcSearchVM.QuoteFilterMode = IsInQuotesFilterMode;

            List<PickerItemInfo> salaryCodes = null;

            if (IsInQuotesFilterMode)
            {
                var incomeCategories = _incomeCategoryManager.GetIncomeCategories()
                    .Select(x => new IncomeCategoryViewModel(x)).ToList();

                // The income-category selection is always reset to the "all" entry. Employee and
                // salary-code selections are kept by id instead.
                if (incomeCategories.Any())
                {
                    incomeCategories.Insert(0, _allIncomeCategory);
                    _hcSearchVM.IncomeCategories = incomeCategories;
                    _hcSearchVM.SelectedIncomeCategory = _hcSearchVM.IncomeCategories[0];
                }
                else
                {
                    // Without income categories the picker is cleared, and filtering falls back to
                    // the salary codes assigned on the quote.
                    _hcSearchVM.IncomeCategories = null;

                    salaryCodes = _quoteOrderHoursAndCostsManager.GetAssignedSalaryCodes(_order.QuoteOrderId)
                        .Select(x => new PickerItemInfo(x.Id, TextFormatters.FormatSalaryCode(x.BackofficeId, x.Description, true)))
                        .ToList();
                }
            }
            else
            {
                var employees = _hoursAndCostsManager.GetAssignedEmployees(Context.OrderId).ToList();
                employees.Insert(0, new PickerItemInfo(0, SharedStrings.HoursAndCostSearch_AllParticipants));
                _hcSearchVM.Employees = employees.Select(e => new PickerItemModel(e.Id, e.Name)).ToList();

                var previousEmployee = _hcSearchVM.Employees.FirstOrDefault(e =>
                    e.Id == _hcSearchVM.SelectedEmployee?.Id);
                _hcSearchVM.SelectedEmployee = previousEmployee ?? _hcSearchVM.Employees[0];

                salaryCodes = _hoursAndCostsManager.GetAssignedSalaryCodes(Context.OrderId).ToList();
            }

            // salaryCodes stays null only in quote mode when income categories exist. In that case
            // the salary-code picker and its selection are left unchanged.
            if (salaryCodes != null)
            {
                salaryCodes.Insert(0, new PickerItemInfo(0, SharedStrings.HoursAndCostSearch_AllCostElements));
                _hcSearchVM.SalaryCodes = salaryCodes.Select(e => new PickerItemModel(e.Id, e.Name)).ToList();

                var previousSalaryCode =
                    _hcSearchVM.SalaryCodes.FirstOrDefault(s => s.Id == _hcSearchVM.SelectedSalaryCode?.Id);
                _hcSearchVM.SelectedSalaryCode = previousSalaryCode ?? _hcSearchVM.SalaryCodes[0];
            }
        }

        /// <summary>
        /// Builds SortingFieldList again on every call. Quote mode offers exactly one field: income
        /// category when any exist, otherwise cost element id. Order mode offers date, cost element
        /// id, cost element name, employee id (only when SettingsLocal.VisAnsNr is set) and
        /// employee name.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            SortingFieldList = new List<SortingField>();

            if (IsInQuotesFilterMode)
            {
                var incomeCategoriesExist = _incomeCategoryManager.IncomeCategoriesExist();
                SortingFieldList.Add(incomeCategoriesExist
                    ? new SortingField(SortingFieldId.HoursAndCostsList_IncomeCategory, SharedStrings.HoursAndCost_IncomeCategory)
                    : new SortingField(SortingFieldId.HoursAndCostsList_CostElementId,SharedStrings.HoursAndCost_CostElementId));
            }
            else
            {
                SortingFieldList.Add(new SortingField(SortingFieldId.HoursAndCostsList_Date,
                    SharedStrings.HoursAndCost_Date));
                SortingFieldList.Add(new SortingField(SortingFieldId.HoursAndCostsList_CostElementId,
                    SharedStrings.HoursAndCost_CostElementId));
                SortingFieldList.Add(new SortingField(SortingFieldId.HoursAndCostsList_CostElementName,
                    SharedStrings.HoursAndCost_CostElementName));
                if (SettingsLocal.VisAnsNr)
                {
                    SortingFieldList.Add(new SortingField(SortingFieldId.HoursAndCostsList_EmployeeId,
                        SharedStrings.HoursAndCost_EmployeeId));
                }

                SortingFieldList.Add(new SortingField(SortingFieldId.HoursAndCostsList_EmployeeName,
                    SharedStrings.HoursAndCost_EmployeeName));
            }
            return SortingFieldList;
        }

        /// <summary>
        /// Maps a sorting field id to the item view-model property it sorts on. An id with no case
        /// here returns an empty descriptor list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
            SortingOrder direction)
        {
            var descriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.HoursAndCostsList_Date:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.DateAsDateTime),
                        direction));

                    break;
                case SortingFieldId.HoursAndCostsList_CostElementId:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.CostElementId),
                        direction));

                    break;
                case SortingFieldId.HoursAndCostsList_CostElementName:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.CostElementName),
                        direction));
                    break;
                case SortingFieldId.HoursAndCostsList_EmployeeId:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.EmployeeId),
                        direction));
                    break;
                case SortingFieldId.HoursAndCostsList_EmployeeName:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.EmployeeName),
                        direction));
                    break;
                case SortingFieldId.HoursAndCostsList_IncomeCategory:
                    descriptors.Add(new FieldDescriptor(nameof(HoursAndCostsListItemViewModel.IncomeCategory),
                        direction));
                    break;
            }

            return descriptors;
        }

        /// <summary>
        /// Passes the order id and the quote mode so the page menu can offer entries that fit the
        /// current mode.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            return new HoursAndCostsListMenuParameters(MenuId.HoursAndCostListMenu, Context.OrderId,
                IsInQuotesFilterMode, true);
        }

        /// <summary>
        /// Page-menu entries that are not matched here fall through to the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.HoursAndCostListAddFromQuicklist:
                    await QuickListAddToOrder();
                    break;
                case MenuItemModelId.HoursAndCostListTravelLog:
                    await OpenTravelLog();
                    break;
                case MenuItemModelId.HoursAndCostListMoveRegistrationFromQuoteToOrder:
                    // Builds the batch from items not yet added to the order. Reversing before
                    // building the stack keeps list order. Example: with ids 5, 8, 9 the stack is
                    // built from 9, 8, 5, so 5 is on top and is popped first.
                    var ids = Items.Where(x => !x.IsAddedToOrder).Select(x => x.Id).Reverse();
                    _idsMarkedToBeMoved = new Stack<int>(ids);
                    if (_idsMarkedToBeMoved.Count > 0)
                    {
                        var id = _idsMarkedToBeMoved.Pop();
                        await MoveItemFromQuoteToOrder(id);
                    }
                    break;
                case MenuItemModelId.HoursAndCostListReport:
                    await OpenHoursReport();
                    break;
                case MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrderAll:
                    await MoveToAnotherOrderAll();
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// Without stored travel-log credentials, the credentials screen is opened instead, for the
        /// same order id.
        /// </summary>
        private async Task OpenTravelLog()
        {
            if (_travelLogManager.HasTravelLogCredentials())
            {
                await Navigation.NavigateToAsync<TravelLogMainViewModel, TravelLogMainViewModel.NavigationData>(
                    new TravelLogMainViewModel.NavigationData(_order.Id));
            }
            else
            {
                await Navigation.NavigateToAsync<TravelLogCredentialsViewModel, TravelLogCredentialsViewModel.NavigationData>(
                    TravelLogCredentialsViewModel.NavigationData.ForTravelLogByOrderId(_order.Id));
            }
        }

        private async Task OpenHoursReport()
        {
            await Navigation.NavigateToAsync<HoursSummaryReportViewModel, HoursSummaryReportViewModel.NavigationData>(
                new HoursSummaryReportViewModel.NavigationData(_order.Id));
        }

        /// <summary>
        /// The base handling runs first, then the tap is routed in one of three ways. Quote entries
        /// open the quote edit view. Timer entries open the simple-timer screen when
        /// TmsAndContinuousTimersInUse is off, read-only if the entry is locked. All other entries
        /// open the details screen.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(HoursAndCostsListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);

            if (model.IsQuoteHoursAndCostsModel)
            {
                await Navigation.NavigateToAsync<QuoteHoursEditViewModel, QuoteHoursEditViewModel.NavigationData>(
                    QuoteHoursEditViewModel.NavigationData.View(model.Id, model.QuoteOrderId));
            }
            else if (!Settings.TmsAndContinuousTimersInUse && model.FromTimer)
            {
                var navParams = (model.IsLocked)
                    ? SimpleTimersStartStopViewModel.NavigationData.View(model.Id)
                    : SimpleTimersStartStopViewModel.NavigationData.Edit(model.Id);
                await Navigation.NavigateToAsync<SimpleTimersStartStopViewModel,
                    SimpleTimersStartStopViewModel.NavigationData>(navParams);
            }
            else
            {
                // The details screen is read-only if either the entry itself or the whole order is
                // locked.
                var orderIsLocked = (model.IsLocked || _orderManager.IsOrderLocked(_order.Id));

                var mode = orderIsLocked ? ViewMode.View : ViewMode.Edit;

                await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel,
                    HoursAndCostDetailsParams>(
                    new HoursAndCostDetailsParams(mode, Context.OrderId,
                        id: model.Id));
            }
        }

        /// <summary>
        /// The base handling runs first, and then the entry's own menu actions are handled.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem,
            HoursAndCostsListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.HoursAndCostListItemContextCopy:
                    await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                        new HoursAndCostDetailsParams(ViewMode.Copy, Context.OrderId, id: model.Id));
                    break;
                case MenuItemModelId.HoursAndCostListItemContextDelete:
                    var answer = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry,
                        null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    // The entry is deleted from storage before it is removed from the list. The
                    // zero-quantity check afterwards can close the screen if that was the last
                    // matching entry.
                    if (answer)
                    {
                        _hoursAndCostsManager.Delete(model.Id);
                        await RemoveItem(model);
                        await CheckZeroItemsAndClose();
                    }

                    break;
                case MenuItemModelId.HoursAndCostListItemContextMove:
                    await MoveItemFromQuoteToOrder(model.Id);
                    break;
                case MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrder:
                    await MoveToAnotherOrder(model);

                    break;
            }
        }

        /// <summary>
        /// Quote entries are fetched with no search parameters only to decide whether the Quote
        /// group should exist. Assigning the first group at the end goes through the
        /// SelectedFilterGroup setter, which triggers the first UpdateCurrentGroup.
        /// </summary>
        private void UpdateFilterGroups()
        {
            var filterGroups = new List<RadioButtonModel>()
            {
                new RadioButtonModel(SharedStrings.HoursAndCostList_Group_Order)
                    {Tag = HoursAndCostsListFilterType.Order}
            };
            if (_order.QuoteOrderId > 0)
            {
                var quoteHoursAndCostItems = _quoteOrderHoursAndCostsManager
                    .GetQuoteHoursAndCostsByQuoteId(_order.QuoteOrderId, GetSortingInfo(), null);
                
                if (quoteHoursAndCostItems != null && quoteHoursAndCostItems.Any())
                {
                    filterGroups.Add(new RadioButtonModel(SharedStrings.HoursAndCostList_Group_Quote)
                        {Tag = HoursAndCostsListFilterType.Quote});
                }
            }

            FilterGroups = filterGroups;
            IsFilterTabVisible = FilterGroups.Count > 1;
            SelectedFilterGroup = FilterGroups.First();
        }

        /// <summary>
        /// Each SetVisibility call gets a lambda that computes the flag and a lambda that clears
        /// it, and FloatingButtonsVisibilityHelper decides which one runs. The add button is
        /// handled first because the add-multiple and quick-list buttons read IsAddButtonVisible.
        /// </summary>
        private void UpdateFloatingButtonsVisibility()
        {
            var visibilityHelper = new FloatingButtonsVisibilityHelper();

            //add
            visibilityHelper.SetVisibility(() =>
                IsAddButtonVisible = !IsInQuotesFilterMode && 
				!_orderManager.IsOrderLocked(_order.Id) &&
				!_checklistManager.OrderHasUnfinishedMandatoryPoints(_order.Id), 
				() => IsAddButtonVisible = false);

            // Add-multiple needs the add button to be visible and the bit tested by 64 to be set
            // in Settings.LisensInfo.
            visibilityHelper.SetVisibility(() => IsAddMultipleButtonVisible = IsAddButtonVisible &&
                                                                              ((int) Settings.LisensInfo & 64) != 0,
                () => IsAddMultipleButtonVisible = false);

            // The quick-list button additionally needs at least one non-empty quick list.
            visibilityHelper.SetVisibility(
                () => IsQuickListAddToOrderButtonVisible =
                    IsAddButtonVisible &&
                    _quicklistManager.HasNotEmptyQuickLists(),
                () => IsQuickListAddToOrderButtonVisible = false);

            visibilityHelper.SetVisibility(
                () => IsTravelLogButtonVisible = _travelLogManager.HasTravelLogLicense(),
                () => IsTravelLogButtonVisible = false);

            visibilityHelper.SetVisibility(
                () => IsHoursReportButtonVisible = true,
                () => IsHoursReportButtonVisible = false);
        }

        /// <summary>
        /// Runs on every group change. Example of the sorting step: sort by employee name in order
        /// mode, then switch to quote mode, where that field does not exist, so the default is used
        /// and employee name is remembered. Switching back finds the remembered employee name in
        /// the order list and restores it, along with the sort direction from before that switch.
        /// </summary>
        private void UpdateCurrentGroup()
        {
            UpdateFloatingButtonsVisibility();

            SetSearchBarElements();

            var previousSorting = GetSortingFieldId();
            var previousSortingOrder = GetSortingOrder();

            var sortingList = GetSortingFields();
            if (_previousSorting.HasValue && sortingList.Count(x => x.Id == _previousSorting) > 0)
            {
                //order changed to quote and still can sort by prev sorting field
                SetSortingField(_previousSorting.Value);
            }
            else
            {
                // Keeps the current field if the new mode offers it, otherwise uses the default
                // field.
                var newSorting = sortingList.FirstOrDefault(x => x.Id == previousSorting)?.Id ??
                                 GetDefaultSortingFieldId();
                SetSortingField(newSorting);
            }
            
            if (_previousSortingOrder.HasValue)
            {
                SetSortingOrder(_previousSortingOrder.Value);
            }

            _previousSorting = previousSorting;
            _previousSortingOrder = previousSortingOrder;

            // Reloads the items with the new mode, filters and sorting.
            UpdateItems(true);
        }
        
        /// <summary>
        /// Only acts when the screen was opened for zero-quantity entries. It queries the order's
        /// zero-quantity entries without the current search filters, and navigates back once none
        /// are left.
        /// </summary>
        private async Task CheckZeroItemsAndClose()
        {
            if (!Context.ShowZeroQuantityItems)
            {
                return;
            }

            var hoursAndCost = _hoursAndCostsManager.GetHoursAndCostsList(Context.OrderId, GetSortingFieldId(),
                GetSortingOrder(), new HcSearchParameters {ZeroQuantityOnly = true});

            if (hoursAndCost.Any()) return;

            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// The order number is passed only for order entries; quote entries get null. The flag is
        /// true for order entries and for quote entries that have already been added to the order.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(HoursAndCostsListItemViewModel itemViewModel)
        {
            return new HoursAndCostItemMenuParameters(MenuId.HoursAndCostListItemContextMenu, itemViewModel.Id,
                !itemViewModel.IsQuoteHoursAndCostsModel ? itemViewModel.OrderNumber : (int?) null,
                !itemViewModel.IsQuoteHoursAndCostsModel || itemViewModel.IsAddedToOrder,
                IsInQuotesFilterMode, true);
        }

        /// <summary>
        /// Affected ids come from the collector for the active mode, not from the changes argument.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            Dictionary<DatabaseChangeType, List<int>> affectedIds = null;
            if (IsInQuotesFilterMode)
            {
                affectedIds = _quoteChanges.GetAffectedIds();
            }
            else
            {
                affectedIds = _hoursChanges.GetAffectedIds();
            }

            //if we don't check this and it changes order total elements count it will reset some selection parameters
            if(affectedIds != null && affectedIds.Any(x => x.Value.Any()))
            {
                // The pickers are refreshed first so the search parameters read below match the
                // updated data.
                InitializeSearchBarVM();
                await ProcessDatabaseChangesUpdateIndividualItems(affectedIds, false);
                
                var searchParams = GetCurrentSearchParameters();
                StatusVM.Init(Context.OrderId, _order.PlannedHours, searchParams?.SalaryCodeId ?? 0,
                    searchParams?.EmployeeId ?? 0);
            }
        }

        /// <summary>
        /// Builds a fresh item for one changed id. In order mode it returns null when the record is
        /// missing or now belongs to a different order, for example after being moved away.
        /// </summary>
        protected override HoursAndCostsListItemViewModel GetUpdatedModelByKey(int key)
        {
            if (IsInQuotesFilterMode)
            {
                return new HoursAndCostsListItemViewModel(
                    _quoteOrderHoursAndCostsManager.GetQuoteOrderHoursAndCostsById(key), this, SettingsManager, _incomeCategoryManager, _salaryCodeManager);
            }

            var hcModel = _hoursAndCostsManager.GetHoursAndCostsListViewById(key);
            if (hcModel != null && hcModel.Ordrenummer == Context.OrderId)
            {
                return new HoursAndCostsListItemViewModel(hcModel, this, SettingsManager);
            }

            return null;
        }

        private async Task AddNew()
        {
            await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                new HoursAndCostDetailsParams(ViewMode.Add, Context.OrderId));
        }

        private async Task AddToOrderMultiple()
        {
            await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                new HoursAndCostDetailsParams(ViewMode.AddWithMultipleEmployee, Context.OrderId));
        }

        /// <summary>
        /// Used both by the single-entry menu action and by the batch. ReactivateAsync continues
        /// the batch after each return from this screen.
        /// </summary>
        private async Task MoveItemFromQuoteToOrder(int modelId)
        {
            await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                new HoursAndCostDetailsParams(ViewMode.CopyFromQuote, Context.OrderId,
                    id: modelId));
        }

        /// <summary>
        /// A null result gives id 0, and OpenQuickListAddToOrder ignores 0, so nothing opens.
        /// </summary>
        public Task ReactivateAsync(QuickListListViewModel.ScreenResult result)
        {
            var id = result?.Quicklist.IdQuickList ?? 0;
            return OpenQuickListAddToOrder(id);
        }

        /// <summary>
        /// With exactly one non-empty quick list, that list opens directly. With none or several,
        /// the picker opens, and its choice comes back through ReactivateAsync.
        /// </summary>
        private async Task QuickListAddToOrder()
        {
            var quickListIds = _quicklistManager.GetNotEmptyQuickListsIds();
            if (quickListIds.Count == 1)
            {
                await OpenQuickListAddToOrder(quickListIds.FirstOrDefault());
            }
            else
            {
                await Navigation.NavigateToAsync<QuickListListViewModel, QuickListListViewModel.NavigationData>(
                    new QuickListListViewModel.NavigationData()
                    {
                        IsPickerMode = true
                    });
            }
        }

        private async Task OpenQuickListAddToOrder(int quickListId)
        {
            if (quickListId != default)
            {
                await Navigation.NavigateToAsync<QuickListAddToOrderViewModel,
                    QuickListAddToOrderViewModel.NavigationData>(
                    new QuickListAddToOrderViewModel.NavigationData(Context.OrderId, quickListId));
            }
        }

        /// <summary>
        /// Throws if the record cannot be loaded. Returns false if the entry's salary code is not
        /// offered on the target order for this employee, or if FK_SignedHours is nonzero.
        /// Otherwise the outcome comes from MoveToAnotherOrder_ValidateCommon, checked against the
        /// target's installation and grouping values.
        /// </summary>
        private bool MoveToAnotherOrder_Validate(Ordre orderModel, HoursAndCostsListItemViewModel hoursCostListModel)
        {
            var hoursCostModel = hoursCostListModel != null
                ? _hoursAndCostsManager.GetHoursAndCostById(hoursCostListModel.Id)
                : null;

            if (hoursCostModel == null)
            {
                throw new ArgumentException("Missing record for moving of entries betweenn orders");
            }

            var salaryCodeModel = _salaryCodeManager
                .GetSalaryCodes(orderModel, SalaryCodeFilteringType.HoursAndCosts,
                    new List<int> {hoursCostModel.EmployeeId}, 0, Settings.IdAns)
                .FirstOrDefault(sc => sc.Id == hoursCostModel.SalaryCodeId);

            if (salaryCodeModel == null)
            {
                return false;
            }

            if (hoursCostModel.FK_SignedHours != 0)
            {
                return false;
            }

            return MoveToAnotherOrder_ValidateCommon(orderModel, hoursCostModel.FK_Installation, salaryCodeModel,
                hoursCostModel.Grouping1, hoursCostModel.Grouping2, hoursCostModel.Grouping3, _installationManager,
                _orderManager);
        }
        
        /// <summary>
        /// Saves an unlocked copy with the amount negated as a new record, using this order's
        /// timelist number, address and customer name. Example: an amount of 7.5 is written as
        /// -7.5, so the total on this order nets to zero.
        /// </summary>
        private void MoveToAnotherOrder_CreateNegativeEntry(HoursAndCost hoursCostListModel)
        {
            var copy = hoursCostListModel.Copy();
            var order = _orderManager.GetOrder(Context.OrderId);
            var salaryCode = _salaryCodeManager.GetSalaryCodeById(hoursCostListModel.SalaryCodeId);
            copy.Amount = -hoursCostListModel.Amount;
            copy.Locked = false;
            //we want to save different entry
            copy.Id = 0;
            copy.LocalId = null;
            //rewrite data in list with new order
            copy.TimelistOrderNumber = order.Ordrenummer;
            copy.TimelisteWorkplaceAddress = TextFormatters.GetWorkplaceAddress(order, false);
            copy.TimelistCustomerName = order.KundeNavn;
            // The signable flag is false when the salary code cannot be found.
            copy.TimelisteSignable = salaryCode != null && _hoursAndCostsManager.IsSignable(order.OrdreKategori, salaryCode.Id);
            _hoursAndCostsManager.SaveHour(copy);
            _hoursAndCostsManager.SaveHourTimelist(copy);
            //mark order as changed
            _orderManager.MarkOrderAsChanged(Context.OrderId);
        }

        /// <summary>
        /// Saves a copy on the target order. Groupings the target does not use are cleared (KB1,
        /// KB2, Fase equal to 0). The target's FRInstallation is applied when fewer than two
        /// installations are linked to it.
        /// </summary>
        private void MoveToAnotherOrder_Save(HoursAndCostsListItemViewModel hoursCostListModel, Ordre orderModel)
        {
            var hoursCostModel = hoursCostListModel != null
                ? _hoursAndCostsManager.GetHoursAndCostById(hoursCostListModel.Id)
                : null;
            if (hoursCostModel == null)
            {
                throw new ArgumentException("Missing record for moving of entries betweenn orders");
            }
            
            var salaryCode = _salaryCodeManager.GetSalaryCodeById(hoursCostModel.SalaryCodeId);
            // Computed from the stored record before copying. Example: a saved entry with id 40
            // and amount 3 gives a new record on the target with amount 3, keeps record 40 on this
            // order, and adds -3 here. An entry with id below 1, or with amount 0, keeps its Id
            // and LocalId and is saved with the target OrderId.
            var createNegativeEntry = hoursCostModel.Id > 0 && hoursCostModel.Amount != 0;
            
            var copy = hoursCostModel.Copy();
            copy.OrderId = orderModel.IdOrdre;
            copy.Locked = false;
            copy.FK_Appointment = 0;
            if (!orderModel.KB1)
            {
                copy.Grouping1 = "";
            }

            if (!orderModel.KB2)
            {
                copy.Grouping2 = "";
            }

            if (orderModel.Fase == 0)
            {
                copy.Grouping3 = "";
            }

            if (_installationManager.GetInstallationLinkedToOrder(orderModel.IdOrdre, 0).Count < 2)
            {
                copy.FK_Installation = orderModel.FRInstallation;
            }

            if (createNegativeEntry)
            {
                copy.Id = 0;
                copy.LocalId = null;
            }

            //rewrite data in list with new order
            copy.TimelistOrderNumber = orderModel.Ordrenummer;
            copy.TimelisteWorkplaceAddress = TextFormatters.GetWorkplaceAddress(orderModel, false);
            copy.TimelistCustomerName = orderModel.KundeNavn;
            copy.TimelisteSignable = salaryCode != null && _hoursAndCostsManager.IsSignable(orderModel.OrdreKategori, salaryCode.Id);

            _hoursAndCostsManager.SaveHour(copy);
            _hoursAndCostsManager.SaveHourTimelist(copy);
            
            //mark new order as changed 
            _orderManager.MarkOrderAsChanged(orderModel.IdOrdre);
            
            //mark original order as changed and add negative amount
            if (createNegativeEntry)
            {
                MoveToAnotherOrder_CreateNegativeEntry(hoursCostModel);
            }
        }
        
        /// <summary>
        /// The callback gets the target order from MoveToAnotherOrder_Generic and returns whether
        /// the entry was saved. When validation fails, the details screen opens in move mode for
        /// the target order and the callback returns false.
        /// </summary>
        private async Task MoveToAnotherOrder(HoursAndCostsListItemViewModel hoursCostListModel)
        {
            await MoveToAnotherOrder_Generic(async (orderModel) =>
            {
                if (!MoveToAnotherOrder_Validate(orderModel, hoursCostListModel))
                {
                    var hoursCostModel = _hoursAndCostsManager.GetHoursAndCostById(hoursCostListModel.Id);
                    await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                        new HoursAndCostDetailsParams(ViewMode.MoveToAnotherOrder, orderModel.IdOrdre,
                            id: hoursCostListModel.Id, isAmountNotZero: hoursCostModel.Id > 0 && hoursCostModel.Amount != 0));
                    
                    return false;
                }

                MoveToAnotherOrder_Save(hoursCostListModel, orderModel);
                return true;
            }, _orderManager, Context.OrderId, false);
        }

        /// <summary>
        /// Only items with a negative id are moved. Because their Id is not positive,
        /// MoveToAnotherOrder_Save creates no negative entries for them. An empty selection shows
        /// an error and never reaches order selection.
        /// </summary>
        private async Task MoveToAnotherOrderAll()
        {
            var unsyncedItems = Items.Where(hc => hc.Id < 0).ToList();

            if (unsyncedItems == null || unsyncedItems.Count == 0)
            {
                await Dialog.ShowMessage(SharedStrings.MoveToAnotherOrder_Error);
                return;
            }

            await MoveToAnotherOrder_Generic(async (orderModel) =>
            {
                var movedItemsCount = 0;
                var failedItemsCount = 0;
                
                
                // The loop runs on the main thread and is awaited before the result is shown. Each
                // entry is checked on its own, so one failing entry never stops the others from
                // being moved.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    foreach (var item in unsyncedItems)
                    {
                        if (!MoveToAnotherOrder_Validate(orderModel, item))
                        {
                            failedItemsCount++;

                            // A failed item is looked up again in Items and its row is refreshed.
                            // Its id is also added to _moveToOrderFailedIds so the marker survives
                            // later reloads.
                            var foundItem = Items.FirstOrDefault(hc => hc.Id == item.Id);
                            if (foundItem != null)
                            {
                                foundItem.IsMoveToOrderFailedVisible = true;
                                ListViewItemUpdater.RefreshListViewItem(foundItem);
                                _moveToOrderFailedIds.Add(item.Id);
                            }
                        }
                        else
                        {
                            movedItemsCount++;

                            MoveToAnotherOrder_Save(item, orderModel);
                        }
                    }
                });

                // The message reports the moved and failed counts. The callback reports success if
                // at least one entry was moved.
                await Dialog.ShowMessage(MoveToAnotherOrder_GetResultMessage(movedItemsCount, failedItemsCount));
                
                return movedItemsCount > 0;
            }, _orderManager, Context.OrderId, true);
        }
        
        /// <summary>
        /// ShowZeroQuantityItems opens the list with search active and the zero-quantity checkbox
        /// ticked. It also makes the screen close once no zero-quantity entries remain.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; set; }
            public bool ShowZeroQuantityItems { get; set; }

            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }

            public NavigationData(int orderId, bool showZeroQuantityItems)
            {
                OrderId = orderId;
                ShowZeroQuantityItems = showZeroQuantityItems;
            }
        }

    }
}
