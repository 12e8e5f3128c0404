/*
 * Drives the order list screen: it loads orders from the order manager into item view models,
 * splits them into filter-type groups shown as radio buttons, and applies text, number or
 * equipment search plus sorting and grouping fields chosen from settings. The NavigationData
 * context picks the mode in OnInitializeAsync. The modes are the normal or rush list, a picker
 * where a tap hands the order id to a callback, and an equipment history view that filters a
 * cached history holder instead of querying live orders. UpdateFiltersAndItems rebuilds the group
 * buttons and chooses the current group, and UpdateItemsImplAsync fills Items with categories,
 * in-progress events and the active timer. Changes on four watched tables reach
 * ProcessDatabaseChanges, which refreshes all rows, the selected row or single rows. The last
 * order the user touched is kept in SharedPreferences.OrderListLastUsedOrderId and is used both to
 * pick the starting group and to reselect its row.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Events;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.KnownOrderNumber;
using NorbeVio.Content.Map;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.OrderDetails;
using NorbeVio.Content.OrderList.ListOptions;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.RejectOrder;
using NorbeVio.Content.ServiceReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SignLaterItems;
using NorbeVio.Content.Signature;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.Sync;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Helpers;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Shared;
using NorbeVio.Sync.Enums;
using NorbeVio.Wizards.OrderWizard;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.OrderList
{
    /// <summary>
    /// Order list screen whose Context is the nested NavigationData; as an IAcceptsResult of the
    /// map screen result it reacts in ReactivateAsync when the user picks a pin on a map opened
    /// from here.
    /// </summary>
    [MasterViewModel]
    public sealed class OrderListViewModel : ListViewModelEx<OrderListItemTemplateViewModel, OrderListViewModel.NavigationData>,
        IAcceptsResult<BaseMapViewModel.ScreenResult>
    {
        /// <summary>
        /// Starts the new-order wizard with empty launcher parameters and this view model as
        /// caller.
        /// </summary>
        public ICommand AddNewCommand { get; }

        /// <summary>
        /// Opens the screen for adding an order whose number is already known; it takes no context.
        /// </summary>
        public ICommand AddWithKnownNumberCommand { get; }

        /// <summary>
        /// Sends every row currently in Items to the multi-pin map, so the current group, search
        /// and filter decide which orders get pins.
        /// </summary>
        public ICommand ShowAllOrderMapCommand { get; }

        public ICommand OpenUnsignedItemsCommand { get; }

        /// <summary>
        /// Closes the popup the list is shown in; picker mode relies on this because tapping an
        /// item there also closes the popup.
        /// </summary>
        public ICommand ClosePickerCommand { get; }

        public ICommand OpenSearchBarCommand { get; }

        /// <summary>
        /// Set by UpdateFilterButtons before the All button is added, so it is true when Regular is
        /// the only real group and the radio strip would offer no choice.
        /// </summary>
        public bool HideOrderListFilterTypes
        {
            get => _hideOrderListFilterTypes;
            set => SetField(ref _hideOrderListFilterTypes, value);
        }

        /// <summary>
        /// Outside history mode the tapped or restored row becomes the remembered order, which
        /// UpdateFiltersAndItems later uses to pick a group and UpdateItemsImplAsync uses to
        /// reselect the row. History rows are excluded so that browsing equipment history leaves
        /// the live list's remembered order untouched.
        /// </summary>
        protected override void OnSelectedItemSet(OrderListItemTemplateViewModel model)
        {
            base.OnSelectedItemSet(model);

            if (!IsHistoryMode)
            {
                SharedPreferences.OrderListLastUsedOrderId = model.OrderId;
            }
        }

        public List<RadioButtonModel> OrdersListGroupVMs
        {
            get => _ordersListGroupVMs;
            set => SetField(ref _ordersListGroupVMs, value);
        }

        /// <summary>
        /// The setter reloads items only when SetField reports a real change. Code in this class
        /// that must change the group without a reload writes _currentOrdersGroupVm directly and
        /// raises OnPropertyChanged itself.
        /// </summary>
        public RadioButtonModel CurrentOrdersGroupVm
        {
            get => _currentOrdersGroupVm;
            // Reselecting the group that is already current does not trigger UpdateItems, because
            // SetField returns false for an equal value.
            set
            {
                if (SetField(ref _currentOrdersGroupVm, value))
                {
                    UpdateItems();
                }
            }
        }

        public override SearchBarViewModelBase SearchBarVM => _orderListSearchVM;

        public bool ShowListItemContextMenuButton
        {
            get => _showListItemContextMenuButton;
            set => SetField(ref _showListItemContextMenuButton, value);
        }

        public bool CanAddNewOrder
        {
            get => _canAddNewOrder;
            set => SetField(ref _canAddNewOrder, value);
        }

        public bool CanAddNewOrderWithKnownNumber
        {
            get => _canAddNewOrderWithKnownNumber;
            set => SetField(ref _canAddNewOrderWithKnownNumber, value);
        }

        public bool IsFabSignMultipleVisible
        {
            get => _isFabSignMultipleVisible;
            set => SetField(ref _isFabSignMultipleVisible, value);
        }

        public bool IsFabMapVisible
        {
            get => _isFabMapVisible;
            set => SetField(ref _isFabMapVisible, value);
        }

        public bool IsPickerMode
        {
            get => _isPickerMode;
            private set => SetField(ref _isPickerMode, value);
        }

        /// <summary>
        /// Picker and history modes share one rule: every floating add, sign-later and map button
        /// stays hidden in both.
        /// </summary>
        private bool IsHistoryOrPickerMode => IsHistoryMode || IsPickerMode;

        private readonly IOrderManager _orderManager;
        private readonly TimerMenuController _timerMenuController;
        private readonly IFinishOrderManager _finishOrderManager;
        private readonly IDialogService _dialogService;
        private readonly IOrderWizardLauncher _orderWizardLauncher;
        private readonly IParticipantsManager _participantsManager;
        private readonly IMapService _mapService;
        private readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly IExtendedMessagingService _phoneMessaging;
        private readonly IEventManager _eventManager;
        private readonly ISignLaterManager _signLaterManager;
        private readonly ICategoryManager _categoryManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly ITimerManager _timerManager;

        private RadioButtonModel _currentOrdersGroupVm;
        private List<RadioButtonModel> _ordersListGroupVMs;
        private bool _hideOrderListFilterTypes;
        private readonly OrderListSearchBarViewModel _orderListSearchVM;
        private bool _showListItemContextMenuButton;

        /// <summary>
        /// Copied from Context in OnInitializeAsync and passed to GetOrderList for the displayed
        /// list and the total count; the group search in UpdateFiltersAndItems passes false
        /// instead.
        /// </summary>
        private bool _isRushMode;
        private bool _isHistoryMode;
        /// <summary>
        /// Stays null until UpdateHistoricalData receives data. The count, the filter buttons and
        /// the item update all treat null as an empty history rather than failing.
        /// </summary>
        private HistoryListItemsHolder<OrderListItemModel> _historicalData;

        /// <summary>
        /// Each collector is read in ProcessDatabaseChanges, where timer, description and order
        /// changes choose the kind of refresh and checklist changes only cause the floating buttons
        /// to be re-evaluated.
        /// </summary>
        private readonly TableChangeCollector _orderChangesCollector;
        private readonly TableChangeCollector _checklistChangesCollector;
        private readonly TableChangeCollector _timerChangeCollector;
        private readonly TableChangeCollector _descriptionChangeCollector;

        private bool _canAddNewOrder;
        private bool _canAddNewOrderWithKnownNumber;
        private string _historySyncDateTimeText;
        private bool _isFabSignMultipleVisible;
        private bool _isFabMapVisible;
        private bool _isPickerMode;

        /// <summary>
        /// Has a public setter, but OnInitializeAsync overwrites it from Context, which defaults to
        /// false when there is no context.
        /// </summary>
        public bool ShowOnlyFromCalendar { get; set; }

        /// <summary>
        /// Built once by GetGroupingFieldList and reused afterwards. The ListOptions menu action
        /// reads it directly, so OnInitializeAsync must have called GetGroupingFieldList before
        /// that menu is used.
        /// </summary>
        private List<PickerItem> GroupingFieldList { get; set; }

        /// <summary>
        /// Wires in the managers, subscribes to the four watched tables, builds the commands and
        /// creates the order search bar view model; no data is loaded here, because that happens in
        /// OnInitializeAsync.
        /// </summary>
        public OrderListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, IOrderManager orderManager, ISettingsManager settingsManager, TimerMenuController timerMenuController,
                                  IOrderWizardLauncher orderWizardLauncher, IFinishOrderManager finishOrderManager, IDialogService dialogService, IParticipantsManager participantsManager, 
                                  IMapService mapService, IEquipmentHistoryManager equipmentHistoryManager, IPurchaseOrderManager purchaseOrderManager, 
                                  IExtendedMessagingService phoneMessaging, ICategoryManager categoryManager, ITerminologyManager terminologyManager, ITimerManager timerManager, IEventManager eventManager, ISignLaterManager signLaterManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            // Lets the screen open with no NavigationData, which is why every Context read below
            // goes through ?. or a null check and falls back to normal list mode.
            AllowNullContext = true;
            _orderManager = orderManager;

            _timerMenuController = timerMenuController;

            _finishOrderManager = finishOrderManager;
            _dialogService = dialogService;

            _orderWizardLauncher = orderWizardLauncher;
            _participantsManager = participantsManager;
            _mapService = mapService;
            // The history handler is created here rather than injected, because it needs this view
            // model, and it serves both history-mode item taps and loading the history data.
            _equipmentHistoryMenuHandler = new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this);
            _purchaseOrderManager = purchaseOrderManager;
            _phoneMessaging = phoneMessaging;
            _eventManager = eventManager;
            _signLaterManager = signLaterManager;
            _categoryManager = categoryManager;
            _terminologyManager = terminologyManager;
            _timerManager = timerManager;


            // Table names are passed exactly as the change tracking expects them; a wrong name
            // would leave that collector without any affected ids.
            _orderChangesCollector = SubscribeTableChanges("Ordre");
            _checklistChangesCollector = SubscribeTableChanges("SluttReg");
            _timerChangeCollector = SubscribeTableChanges("Timer");
            _descriptionChangeCollector = SubscribeTableChanges("Beskrivelse");

            AddNewCommand = new CustomCommand(async () =>
            {
                await AddNew();
            });

            AddWithKnownNumberCommand = new CustomCommand(async () =>
            {
                await AddWithKnownNumber();
            });

            ShowAllOrderMapCommand = new CustomCommand(async () =>
            {
                await ShowAllOrderOnMap();
            });

            OpenUnsignedItemsCommand = new CustomCommand(async () =>
            {
                await OpenUnsignedItems();
            });
            
            ClosePickerCommand = new CustomCommand(async () =>
            {
                await Dialog.ClosePopupAsync();
            });

            OpenSearchBarCommand = new CustomCommand(() =>
            {
                return ShowSearchBar(false);
            });

            _orderListSearchVM = new OrderListSearchBarViewModel()
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch,
            };

            // The row context menu button is on by default; picker mode later switches it off in
            // OnInitializeAsync.
            _showListItemContextMenuButton = true;
            NavigationBarVM.ShowSearchButton = true;
        }

        /// <summary>
        /// Restores the search button last persisted for this screen id, defaulting to Name, and
        /// wires the scan command into the search bar.
        /// </summary>
        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            _orderListSearchVM.ScanCommand = LaunchScanCommand;
            // The equipment search button depends on the service module license, and the check
            // below relies on that being set first.
            _orderListSearchVM.IsEquipmentButtonVisible = SettingsManager.GetSettings().ServiceModuleLicense;

            var selectedButton = SharedPreferences.GetListSearchFilterBarSelectedButton(GetScreenId(), ListSearchFilterBarSelectedButton.Name);
            
            // ok, we can have persisted "equipment" button, but if now it is nor visible - just reset to "name" search
            if (selectedButton == ListSearchFilterBarSelectedButton.Equipment && !_orderListSearchVM.IsEquipmentButtonVisible)
            {
                selectedButton = ListSearchFilterBarSelectedButton.Name;
            }
            _orderListSearchVM.SelectedSearchButton = selectedButton;

            // Index 0 is read without a check, so the category list used for the filter must
            // contain at least one entry; the first entry is also the reset value that ProcessUrl
            // uses.
            _orderListSearchVM.FilterItems = _categoryManager.GetCategoriesForOrderListFilter();
            _orderListSearchVM.SelectedFilterItem = _orderListSearchVM.FilterItems[0];
        }

        public Dal.Models.Settings GetSettings()
        {
            return SettingsManager.GetSettings();
        }

        public SettingsLocal GetSettingsLocal()
        {
            return SettingsManager.GetSettingsLocal();
        }

        /// <summary>
        /// Counts the whole current group with a null search, so the total ignores any active
        /// search text. In history mode a missing holder gives 0. CurrentOrdersGroupVm must already
        /// be set, because its Tag is cast without a null check.
        /// </summary>
        protected override int GetTotalItemsCount()
        {
            if (IsHistoryMode)
            {
                return _historicalData == null ? 0 : _orderManager.FilterOrdersHistoryMode(_historicalData.Items, (OrdersListFilterType)CurrentOrdersGroupVm.Tag, null).Count();
            }
            else
            {
                return _orderManager.GetOrderList(_isPickerMode, (OrdersListFilterType)CurrentOrdersGroupVm.Tag,
                        GetSortingInfo(), null, _isRushMode, ShowOnlyFromCalendar).Count();
            }
        }

        /// <summary>
        /// Rebuilds the group buttons from the filter types that actually have orders: history mode
        /// asks about the cached history items and the live modes ask the order manager with the
        /// picker and calendar flags. Regular always comes first and All always comes last.
        /// Internal, Free and Favourites fall in between in that fixed order, each only if
        /// available. This runs inside UpdateFiltersAndItems' Task.Run, before the current group is
        /// chosen.
        /// </summary>
        private void UpdateFilterButtons()
        {
            var availableFilterTypes = IsHistoryMode
                ? (_historicalData == null ? Enumerable.Empty<OrdersListFilterType>() : _orderManager.GetAvailableHistoricalOrderFilterTypes(_historicalData.Items))
                : _orderManager.GetAvailableOrderFilterTypes(_isPickerMode, ShowOnlyFromCalendar);

            var groupList = new List<RadioButtonModel>();
            var regular = new RadioButtonModel(SharedStrings.OrdersList_Group_Regular)
            {
                Tag = OrdersListFilterType.Regular
            };
            groupList.Add(regular);

            if (availableFilterTypes.Contains(OrdersListFilterType.Internal))
            {
                var@internal = new RadioButtonModel(SharedStrings.OrdersList_Group_Internal)
                {
                    Tag = OrdersListFilterType.Internal
                };
                groupList.Add(@internal);
            }

            if (availableFilterTypes.Contains(OrdersListFilterType.Free))
            {
                var free = new RadioButtonModel(SharedStrings.OrdersList_Group_Free)
                {
                    Tag = OrdersListFilterType.Free
                };
                groupList.Add(free);
            }

            if (availableFilterTypes.Contains(OrdersListFilterType.Favourites))
            {
                var foldered = new RadioButtonModel(SharedStrings.OrdersList_Group_Foldered)
                {
                    Tag = OrdersListFilterType.Favourites
                };
                groupList.Add(foldered);
            }

            // Evaluated before All is appended, so for example available types {Regular} give
            // [Regular], which sets the flag to true, and the final list is [Regular, All].
            HideOrderListFilterTypes = groupList.Count == 0 || (groupList.Count == 1 && groupList.Contains(regular));

            var all = new RadioButtonModel(SharedStrings.OrdersList_Group_All)
            {
                Tag = OrdersListFilterType.All
            };
            groupList.Add(all);

            OrdersListGroupVMs = groupList;
        }

        /// <summary>
        /// Builds the grouping choices once and caches them in GroupingFieldList, so later changes
        /// to settings, terminology or categories are not picked up while this view model lives.
        /// None, Priority, customer, main order and the three dates are always offered. The three
        /// category groupings appear only when their category view has entries, and equipment
        /// grouping requires the equipment module license flag.
        /// </summary>
        public override List<PickerItem> GetGroupingFieldList()
        {
            if (GroupingFieldList == null)
            {
                var terminology = _terminologyManager.GetTerminology();

                // Custom category labels from Settings are used when set, with the shared strings
                // as fallback; the main order label likewise falls back when the terminology value
                // is null or empty.
                var category1Label = Settings.Category1Label.CoalesceEmpty(SharedStrings.Common_Category);
                var category0Label = Settings.Category0Label.CoalesceEmpty(SharedStrings.Categories_Extra1);
                var category999Label = Settings.Category999Label.CoalesceEmpty(SharedStrings.Categories_Extra2);
                var mainOrderLabel = string.IsNullOrEmpty(terminology?.Hovedordre) ? SharedStrings.OrderGeneral_MainOrder : terminology.Hovedordre;

                GroupingFieldList = new List<PickerItem>();
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.None, SharedStrings.Common_OptionNone));
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_Priority, SharedStrings.Priority));

                if (_categoryManager.CategoryOrderViewIsNotEmpty())
                {
                    GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_Category, category1Label));
                }
                if (_categoryManager.CategoryOrderExtra1ViewIsNotEmpty())
                {
                    GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_Extra1Category, category0Label));
                }
                if (_categoryManager.CategoryOrderExtra2ViewIsNotEmpty())
                {
                    GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_Extra2Category, category999Label));
                }

                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_CustomerNameForGroupings, SharedStrings.Customer_Name));

                if (Settings.LisensInfo.HasFlag(LicenseInfo.ModuleLisensOrderEquipment))
                {
                    GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_EquipmentNameForGrouping, SharedStrings.Common_Equipment));
                }

                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_MainOrderForGrouping, mainOrderLabel));
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_StartDateForGroupings, SharedStrings.Start_Date));
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_FinishDateForSorting, SharedStrings.Finish_Date));
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.OrderList_ReceivedDate, SharedStrings.Received_Date));
            }

            return GroupingFieldList;
        }

        /// <summary>
        /// Offers as sort fields only the columns that SettingsLocal makes visible in the list,
        /// plus Priority and Received date, which are always present. The list is cached in
        /// SortingFieldList on first call.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            if (SortingFieldList == null)
            {
                SortingFieldList = new List<SortingField>();

                if (!IsEquipmentHistoryMode())
                {
                    SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_Priority, SharedStrings.Priority));

                    if (SettingsLocal.OrderListDisplayOrderNameAndNumber)
                    {
                        SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_OrderNumber, SharedStrings.Order_Number));
                        SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_OrderName, SharedStrings.Order_Name));
                    }

                    if (SettingsLocal.OrderListDisplayCustomerName)
                    {
                        SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_CustomerName, SharedStrings.Customer_Name));
                    }

                    if (SettingsLocal.OrderListDisplayDates)
                    {
                        // Slack dates replace the plain start and finish dates but keep the same
                        // Start and Finish labels, so the user sees one pair either way.
                        if (SettingsLocal.OrderListDisplaySlackDates)
                        {
                            SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_PreSlackDate, SharedStrings.Start_Date));
                            SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_PostSlackDate, SharedStrings.Finish_Date));
                        }
                        else
                        {
                            SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_StartDate, SharedStrings.Start_Date));
                            SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_FinishDate, SharedStrings.Finish_Date));
                        }
                    }
                    if (SettingsLocal.OrderListDisplayWorkplaceAddress || SettingsLocal.OrderListDisplayWorkplaceName)
                    {
                        SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_WorkLocation, SharedStrings.Work_Location));
                    }

                    SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_ReceivedDate, SharedStrings.Received_Date));
                }
                else
                {
                    SortingFieldList.Add(new SortingField(SortingFieldId.OrderList_FinishDate, SharedStrings.Finish_Date));
                }
            }

            return SortingFieldList;
        }

        /// <summary>
        /// Turns a sort choice into ordered sort keys. Most choices first sort RushOrder
        /// descending, whatever direction the user picked, and then the chosen field in the chosen
        /// direction. For example, order number ascending gives the rush orders first, then the
        /// rest, each block in ascending SortOrderNumber. The four date choices carry no rush key.
        /// An id not listed here yields an empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var descriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.OrderList_Priority:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.PrioritySetting)}", direction));
                    break;
                case SortingFieldId.OrderList_OrderNumber:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.SortOrderNumber)}", direction));
                    break;
                case SortingFieldId.OrderList_OrderName:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemTemplateViewModel.SortOrderName)}", direction));
                    break;
                case SortingFieldId.OrderList_CustomerName:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemTemplateViewModel.SortCustomerName)}", direction));
                    break;
                case SortingFieldId.OrderList_PreSlackDate:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.PreSlackDate)}", direction));
                    break;
                case SortingFieldId.OrderList_PostSlackDate:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.PostSlackDate)}", direction));
                    break;
                case SortingFieldId.OrderList_StartDate:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.StartDate)}", direction));
                    break;
                case SortingFieldId.OrderList_FinishDate:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemTemplateViewModel.EndDate)}", direction));
                    break;
                case SortingFieldId.OrderList_WorkLocation:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    // Work location sorts on SortAddress1 when VisPostnrForst is set and on
                    // SortAddress2 otherwise, so the key follows that setting.
                    descriptors.Add(SettingsLocal.VisPostnrForst
                        ? new FieldDescriptor($"{nameof(OrderListItemModel.SortAddress1)}", direction)
                        : new FieldDescriptor($"{nameof(OrderListItemModel.SortAddress2)}", direction));
                    break;
                case SortingFieldId.OrderList_ReceivedDate:
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.RushOrder)}", SortingOrder.Descending));
                    descriptors.Add(new FieldDescriptor($"{nameof(OrderListItemModel.ReceivedDate)}", direction));
                    break;
            }

            return descriptors;
        }

        /// <summary>
        /// Without a stored direction the list sorts descending, which with the Priority and
        /// Received date fields puts the highest values first.
        /// </summary>
        protected override SortingOrder DefaultSortingOrder => SortingOrder.Descending;

        private bool IsEquipmentHistoryMode()
        {
            return false;
        }

        /// <summary>
        /// Startup order matters. The grouping list is cached first, then the mode flags are read
        /// from Context. History takes precedence over picker mode, and picker mode over the normal
        /// or rush list. History data is loaded before UpdateFiltersAndItems, because both the
        /// filter buttons and the item filtering read _historicalData. Finally, an OrderIdToOpen
        /// that is not 0 opens that order, but only if it is among the loaded Items; otherwise it
        /// is ignored.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            GetGroupingFieldList();

            _isPickerMode = Context?.IsPickerMode ?? false;
            _isRushMode = Context?.IsRushMode ?? false;

            IsHistoryMode = Context?.IsHistoryMode ?? false;
            ShowOnlyFromCalendar = Context?.ShowOnlyFromCalendar ?? false;

            if (IsHistoryMode)
            {
                NavigationBarVM.CanGoBack = true;
                NavigationBarVM.Title = SharedStrings.EquipmentList_EquipmentHistory;
                // The first load does not force a reload; the EquipmentHistoryRefresh menu action
                // is the path that passes true.
                await UpdateHistoricalData(false);
            }
            else if (_isPickerMode)
            {
                NavigationBarVM.Title = SharedStrings.HoursAndCost_SelectOrder;
                NavigationBarVM.ForceHideHamburger = true;
                NavigationBarVM.CanGoBack = true;
                ShowListItemContextMenuButton = false;
            }
            else
            {
                NavigationBarVM.Title = _isRushMode ? SharedStrings.Menu_RushOrders : SharedStrings.MainMenu_Orders;
                // Only the normal and rush list gets the timer command in the navigation bar; the
                // picker and history branches leave it unset.
                NavigationBarVM.ShowTimerCommand = _timerMenuController.GetTimerMenuCommand();

                ShowListItemContextMenuButton = true;
            }

            await UpdateFiltersAndItems();

            // OrderIdToOpen 0 means nothing to open; a match is handled exactly like a user tap,
            // including picker mode's callback.
            if (Context != null && Context.OrderIdToOpen != 0)
            {
                var itemToOpen = Items.FirstOrDefault(model => model.OrderId == Context.OrderIdToOpen);
                if (itemToOpen != null)
                {
                    await ProcessItemTappedAsync(itemToOpen);
                }
            }
        }

        /// <summary>
        /// Handles a deep link once the page is shown, at most one per call, checking the hours,
        /// order and equipment links in that order. Each link is cleared after use so that
        /// presenting the page again does not repeat it. UpdateFiltersAndItems skips its own item
        /// load when an order or equipment link is pending, because ProcessUrl loads items itself
        /// with the search already applied.
        /// </summary>
        protected override async Task OnInitializeAsyncPagePresented()
        {
            if (Context?.HoursUrl != null)
            {
                var hoursParams = HoursAndCostDetailsParams.FromHoursUrl(Context.HoursUrl);
                await Navigation.NavigateToAsync<HoursAndCostsDetails.HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(hoursParams);
                Context.HoursUrl = null;
            }
            else if (Context?.OrderUrl != null)
            {
                await ProcessUrl(Context.OrderUrl);
                Context.OrderUrl = null;
            }
            else if (Context?.EquipmentUrl != null)
            {
                await ProcessUrl(Context.EquipmentUrl);
                Context.EquipmentUrl = null;
            }
        }

        /// <summary>
        /// Unconditional: the page menu button is shown in every mode, including picker and
        /// history.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// Turns a scanned or linked URL into a search on this list. An order link searches by
        /// number using its ID. An equipment link searches by equipment only with the service
        /// module license, taking ID, then SerialNumber, then ScanningValue, whichever is first
        /// non-empty per CoalesceEmpty. Any other result, or an unlicensed equipment link, returns
        /// false and changes nothing.
        /// </summary>
        public override async Task<bool> ProcessUrl(UrlParseResult result)
        {
            bool handled = false;
            string scanValue = string.Empty;
            ListSearchFilterBarSelectedButton searchBy = ListSearchFilterBarSelectedButton.Name;

            if (result is UrlParseResultOrder orderUrl)
            {
                scanValue = orderUrl.ID;
                searchBy = ListSearchFilterBarSelectedButton.Number;
                handled = true;
            }
            else if (result is UrlParseResultEquipment equipmentUrl)
            {
                if (SettingsManager.GetSettings().ServiceModuleLicense)
                {
                    scanValue = equipmentUrl.ID.CoalesceEmpty(equipmentUrl.SerialNumber).CoalesceEmpty(equipmentUrl.ScanningValue);
                    searchBy = ListSearchFilterBarSelectedButton.Equipment;
                    handled = true;
                }
            }


            if (handled)
            {
                InitializeSearchBar();
                // Search stays disabled while the button, text and filter are set, and is
                // re-enabled before the single explicit UpdateItemsAsync that follows.
                SearchBarVM.IsSearchEnabled = false;

                _orderListSearchVM.SelectedSearchButton = searchBy;
                _orderListSearchVM.SearchText = scanValue;
                _orderListSearchVM.SelectedFilterItem = _orderListSearchVM.FilterItems[0];

                // The group is forced to All through the backing field, so the setter's own reload
                // does not run before the search is in place. First cannot fail once
                // UpdateFilterButtons has run, since it always appends All.
                _currentOrdersGroupVm = OrdersListGroupVMs.First(model => (OrdersListFilterType)model.Tag == OrdersListFilterType.All);
                OnPropertyChanged(nameof(CurrentOrdersGroupVm));

                SearchBarVM.IsSearchEnabled = true;

                await UpdateItemsAsync();

                // Outcome by result count: 0 shows a toast, exactly 1 opens the order as if
                // tapped, and 2 or more only reselect the remembered order when not in picker
                // mode.
                if (Items.Count == 0)
                {
                    await Dialog.ShowToast(SharedStrings.SearchResult_NothingFound);
                }
                else if (Items.Count == 1)
                {
                    var item = Items.First();
                    await ProcessItemTappedAsync(item);
                }
                else if (!_isPickerMode && SharedPreferences.OrderListLastUsedOrderId != 0)
                {
                    SelectedItem = Items.FirstOrDefault(i => i.OrderId == SharedPreferences.OrderListLastUsedOrderId);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs off the UI thread via Task.Run. It rebuilds the group buttons, chooses the current
        /// group, raises the change notification manually, and loads items unless a URL is waiting
        /// for ProcessUrl. The page menu is invalidated after the task completes.
        /// </summary>
        private async Task UpdateFiltersAndItems()
        {
            await Task.Run(async () =>
            {
                UpdateFilterButtons();

                if (Context != null && Context.IsFilterTypePreselected)
                {
                    // A preselected filter type wins when a button for it exists; otherwise the
                    // first button, Regular, is used, so a preselection that is not available
                    // never leaves the group null.
                    _currentOrdersGroupVm = OrdersListGroupVMs.FirstOrDefault(model => (OrdersListFilterType)model.Tag == Context.PreselectedFilterType);
                    _currentOrdersGroupVm = _currentOrdersGroupVm ?? OrdersListGroupVMs.First();
                }
                else
                {
                    _currentOrdersGroupVm = OrdersListGroupVMs.FirstOrDefault();

                    // With a remembered order in the normal list, the groups are tried in button
                    // order with an unsearched, non-rush query each, and the first one containing
                    // the order is chosen. For example, if order 42 appears only in the Free and
                    // All lists, Regular and Internal miss and Free is selected. If no group
                    // contains it, Regular stays.
                    if (!_isPickerMode && SharedPreferences.OrderListLastUsedOrderId != 0 && !IsHistoryMode)
                    {
                        foreach (var m in OrdersListGroupVMs)
                        {
                            var orderItem = _orderManager.GetOrderList(_isPickerMode, (OrdersListFilterType)m.Tag,
                                GetSortingInfo(), null, false, ShowOnlyFromCalendar).FirstOrDefault(item => item.Id == SharedPreferences.OrderListLastUsedOrderId);
                            if (orderItem != null)
                            {
                                _currentOrdersGroupVm = m;
                                break;
                            }
                        }
                    }
                }

                // Needed because the group was assigned to the backing field above, which bypasses
                // both the setter's notification and its reload.
                OnPropertyChanged(nameof(CurrentOrdersGroupVm));

                if (Context?.OrderUrl == null && Context?.EquipmentUrl == null)
                {
                    await UpdateItemsAsync();
                }
            });
            InvalidatePageMenu();
        }

        /// <summary>
        /// Builds the displayed rows for the current group and search. It preloads categories,
        /// converts each order, attaches the in-progress event and the active timer, swaps in a new
        /// Items collection, and restores the remembered selection. It then re-evaluates the
        /// floating buttons and collapses groups if that was stored for this screen type.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            // No group has been chosen yet (initial load not finished), or no history data was
            // loaded, so there is nothing to filter by.
            if (_currentOrdersGroupVm == null || (IsHistoryMode && _historicalData == null))
            {
                return Task.CompletedTask;
            }
            var filterType = (OrdersListFilterType)_currentOrdersGroupVm.Tag;
            var searchInfo = GetSearchInfo();

            var itemsList = IsHistoryMode ?
                _orderManager.FilterOrdersHistoryMode(_historicalData.Items, filterType, searchInfo) :
                _orderManager.GetOrderList(_isPickerMode, filterType, GetSortingInfo(), searchInfo,
                    _isRushMode, ShowOnlyFromCalendar);

            // Category ids from all three category fields of every order are collected into one
            // set, so PreloadCategories gets each id once before ModelToViewModel looks up three
            // categories per order.
            var categories = new HashSet<int>();
            foreach (var o in itemsList)
            {
                categories.Add(o.OrderCategory);
                categories.Add(o.Extra1Category);
                categories.Add(o.Extra2Category);
            }
            _categoryManager.PreloadCategories(categories);
            var items = itemsList.Select(s => ModelToViewModel(s, searchInfo)).ToList();
            // Event lookup failures are only logged, so the list still appears, just without event
            // icons and texts.
            try
            {
                var events = _eventManager.GetAllEventsForOrderList(itemsList.ToList());

                foreach (var order in items)
                {

                    // Per order, the in-progress event with the earliest CalculatedEventTime is
                    // shown. Events without a time sort first under OrderBy but are skipped by the
                    // HasValue test, so an order whose only events have no time gets no event
                    // info.
                    var eventItem = events
                        .Where(x=>x.Status == EventStatus.InProgress && x.OrderId == order.OrderId)
                        .OrderBy(x => x.CalculatedEventTime)
                        .FirstOrDefault(x => x.CalculatedEventTime.HasValue);
                    if (eventItem != null)
                    {
                        order.EventStatusIcon = EventItemViewModel.GetIcon(eventItem);

                        order.EventInfo = $"{DateHelper.GetDateStringWithOptionalYear(eventItem.CalculatedEventTime.Value, true, true)} - {eventItem.Name}";
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Event data not fetched",ex);
            }

            // Only the order matching the active timer gets a TimerStatus. With no active timer,
            // timerInfo?.OrderId is null, which never equals an int OrderId, so no row is marked.
            TimerStartingInfo timerInfo = _timerManager.GetActiveTimerInfo();

            var firstOrder = items.FirstOrDefault(o => o.OrderId == timerInfo?.OrderId);
            if (firstOrder != null)
            {
                firstOrder.TimerStatus = timerInfo.Timer;
                firstOrder.SetupProperties();
            }
            // Items is replaced rather than edited in place, so bindings and the group collapse
            // below work on the new collection.
            Items = new ObservableCollection<OrderListItemTemplateViewModel>(items);

            // The selection is restored only outside picker mode; if the remembered order is not
            // in this group or search, SelectedItem becomes null.
            if (!_isPickerMode && SharedPreferences.OrderListLastUsedOrderId != 0)
            {
                SelectedItem = Items.FirstOrDefault(i => i.OrderId == SharedPreferences.OrderListLastUsedOrderId);
            }

            UpdateFloatingButtonsVisibility();

            // collapse groups (should be called after creating new Items collection, because subscribes on this collection changes)
            if(SharedPreferences.GetShouldCollapseGroups(GetType().Name))
                CollapseGroupsNow();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each call hands the helper a lambda that computes and stores a button flag and a lambda
        /// that forces it to false; the helper decides which one runs. Every flag's computed value
        /// is false in history or picker mode, and the map button also needs at least one item in
        /// Items.
        /// </summary>
        private void UpdateFloatingButtonsVisibility()
        {
            var floatingButtonsVisibilityHelper = new FloatingButtonsVisibilityHelper();
            floatingButtonsVisibilityHelper.SetVisibility(
                () => { return CanAddNewOrder = !IsHistoryOrPickerMode && _orderManager.CanAddNewOrder(); },
                () => { return CanAddNewOrder = false; }
            );
            floatingButtonsVisibilityHelper.SetVisibility(
                () => { return CanAddNewOrderWithKnownNumber = !IsHistoryOrPickerMode && _orderManager.CanAddNewOrderWithKnownNumber(); },
                () => { return CanAddNewOrderWithKnownNumber = false; }
            );
            floatingButtonsVisibilityHelper.SetVisibility(
                () => { return IsFabSignMultipleVisible = !IsHistoryOrPickerMode && _signLaterManager.HasItemsToSign(); },
                () => { return IsFabSignMultipleVisible = false; }
            );
            floatingButtonsVisibilityHelper.SetVisibility(
                () => { return IsFabMapVisible = !IsHistoryOrPickerMode && Items != null && Items.Any(); },
                () => { return IsFabMapVisible = false; }
            );
        }

        /// <summary>
        /// While the search bar is not activated, an empty search (null text, null button, filter
        /// 0) is returned, so text left in the search view model does not filter the list.
        /// </summary>
        private OrderListSearchInfo GetSearchInfo()
        {
            if (!NavigationBarVM.SearchActivated)
            {
                return new OrderListSearchInfo(null, null, 0);
            }

            // The selected category filter's Id is cast to int here, and SelectedFilterItem must
            // be set, which InitializeSearchBarVM and ProcessUrl ensure.
            return new OrderListSearchInfo(_orderListSearchVM.SearchText, _orderListSearchVM.SelectedSearchButton, 
                    (int)_orderListSearchVM.SelectedFilterItem.Id);
        }

        /// <summary>
        /// Category names come from the category cache filled in UpdateItemsImplAsync; an unknown
        /// or missing category shows the no-category label instead of an empty value.
        /// </summary>
        private OrderListItemTemplateViewModel ModelToViewModel(OrderListItemModel orderModel, OrderListSearchInfo searchInfo)
        {
            var viewModel = new OrderListItemTemplateViewModel(this, orderModel, searchInfo)
            {
                Category = _categoryManager.GetCategory(orderModel.OrderCategory)?.DisplayName ??SharedStrings.ChecklistAdd_NoCategory,
                Extra1Category = _categoryManager.GetCategory(orderModel.Extra1Category)?.DisplayName ?? SharedStrings.ChecklistAdd_NoCategory,
                Extra2Category = _categoryManager.GetCategory(orderModel.Extra2Category)?.DisplayName ?? SharedStrings.ChecklistAdd_NoCategory,
            };
            return viewModel;
        }


        /// <summary>
        /// Tap handling by mode. History opens a report through the history handler, using the
        /// service order report when Context.ServiceOrders is set. Picker mode closes the popup
        /// first and then passes the order id to the context callback, if one was given. The normal
        /// list opens the order menu.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(OrderListItemTemplateViewModel model)
        {
            await base.ProcessItemTappedAsync(model);

            if (IsHistoryMode)
            {
                var itemId = Context.ServiceOrders ? MenuItemModelId.EquipmentHistoryServiceOrderReport : MenuItemModelId.OrderListItemContextReport;
                await _equipmentHistoryMenuHandler.Handle(itemId, model.InstallationId, model.OrderId);
            }
            else
            {
                var orderId = model.OrderId;

                if (_isPickerMode)
                {
                    await Dialog.ClosePopupAsync();

                    if (Context.PickedOrderIdCallback != null)
                    {
                        await Context.PickedOrderIdCallback(orderId);
                    }
                }
                else
                {
                    await Navigation.NavigateToAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(orderId));
                }
            }
        }

        protected override string ListItemNameSingular => SharedStrings.List_Info_Orders_Si;
        protected override string ListItemNamePlural => SharedStrings.List_Info_Orders_Pl;

        public bool IsHistoryMode
        {
            get => _isHistoryMode;
            set => SetField(ref _isHistoryMode, value);
        }

        public string HistorySyncDateTimeText
        {
            get => _historySyncDateTimeText;
            set => SetField(ref _historySyncDateTimeText, value);
        }

        /// <summary>
        /// The history flag goes into the screen menu parameters, so the history view can get a
        /// different screen menu from the live list.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            return new OrderListMenuParameters(IsHistoryMode);
        }

        /// <summary>
        /// Dispatches a row context menu action by menu id. Actions that change an order's group
        /// membership store it as the remembered order and rebuild the groups, so the view follows
        /// the order into its new group.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, OrderListItemTemplateViewModel model)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.OrderListItemContextReport:
                    await OpenOrderReport(model);
                    break;
                case MenuItemModelId.EquipmentHistoryServiceOrderReport:
                    await OpenServiceOrderReport(model);
                    break;
                case MenuItemModelId.OrderListItemContextHoursReport:
                    await Navigation.NavigateToAsync<HoursSummaryReport.HoursSummaryReportViewModel, HoursSummaryReport.HoursSummaryReportViewModel.NavigationData>
                        (new HoursSummaryReport.HoursSummaryReportViewModel.NavigationData(model.OrderId));
                    break;
                // The signature menu is built first so that its item count can size the popup, and
                // the row's signature flags tell the popup what is already signed.
                case MenuItemModelId.OrderListItemContextSignature:
                    {
                        var signatureMenuParams = new SignatureMenuParameters(MenuId.SignatureMenu, model.OrderId, true);
                        var menu = MenuController.GetMenuItems(signatureMenuParams, false);
                        var menuCount = menu.Length;

                        var parameters = new SignaturePopupParameters(menu, SignatureLauncher.OnSignatureSelected, model.OrderId)
                        {
                            IsSignedByUser = model.HasUserSignature,
                            IsSignedByCustomer = model.HasCustomerSignature,
                            HasNoSignatureReason = model.HasNoSignatureReason
                        };

                        await Dialog.ShowPopupAsync<SignaturePopupViewModel, SignaturePopupParameters>(parameters, PopupStyles.Menu(menuCount));
                    }
                    break;
                case MenuItemModelId.OrderListItemContextPurhcaseOrders:
                    await Navigation.NavigateToAsync<PurchaseOrders.PurchaseOrderListViewModel, PurchaseOrders.PurchaseOrderListViewModel.NavigationData>(
                        PurchaseOrders.PurchaseOrderListViewModel.NavigationData.FromOrder(model.OrderId));
                    break;
                // A purchase order is created for the order and the machine owner right away, and
                // the material search opens to add lines to that new purchase order.
                case MenuItemModelId.OrderListItemContextAddPurchaseOrder:
                    {
                        var purchaseOrderLine = _purchaseOrderManager.AddPurchaseOrderToOrder(model.OrderId, SettingsManager.GetMachineOwner().Id);

                        await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                            MaterialSearchViewModel.NavigationData.AddToPurchaseOrder(model.OrderId, 0, purchaseOrderLine));
                    }
                    break;
                case MenuItemModelId.OrderListItemContextFinish:
                    await Navigation.NavigateToAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(model.OrderId));
                    break;
                case  MenuItemModelId.OrderListItemContextUnfinish:
                    {
                        // Unfinishing happens only after the user confirms with Yes; No leaves the
                        // order unchanged.
                        var result = await Dialog.ShowMessage(SharedStrings.FinishOrder_SetOrderActive, null, SharedStrings.Yes,
                            SharedStrings.No);
                        if (result)
                        {
                            _finishOrderManager.UnfinishOrder(model.OrderId);
                        }
                    }
                    break;
                case MenuItemModelId.OrderListItemContextActivateFreeOrder:
                    // The order is remembered before activation, so the UpdateOrderList callback's
                    // rebuild selects the group that now contains it.
                    SharedPreferences.OrderListLastUsedOrderId = model.OrderId;

                    // Passed to the order manager as the path that navigates to the sync page as
                    // the new root, uploading with this order's activation parameters.
                    async Task OpenSyncPage()
                    {
                        var syncParams = new SyncViewModel.SyncParameters(SyncType.Up, 
                            aktiverOrdre: model.OrderId, aktiverOrdreDeltager: -model.OrderId);
                        await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(syncParams);
                    }

                    async Task UpdateOrderList()
                    {
                        await UpdateFiltersAndItems();
                    }

                    // The manager decides which of the two local callbacks runs, opening sync or
                    // refreshing the list, using the dialog and participants services for its own
                    // prompts.
                    await _orderManager.ActivateFreeOrderAsync(model.OrderId, _dialogService, _participantsManager, OpenSyncPage, UpdateOrderList);
                    break;
                case MenuItemModelId.OrderListItemContextDelete:
                    // The row is removed only when the manager reports that the delete succeeded;
                    // a cancelled or failed delete leaves the list untouched.
                    var success = await _orderManager.DeleteOrderAsync(model.OrderId, _dialogService, true, false);
                    if (success)
                    {
                        await RemoveItem(model);
                    }
                    break;

                case MenuItemModelId.OrderListItemContextChangeToFreeOrder:

                    // Like the favourites actions below: remember the order, change its state,
                    // then rebuild groups so the Free group exists if needed and the view switches
                    // to the first group that contains the order.
                    SharedPreferences.OrderListLastUsedOrderId = model.OrderId;
                    _orderManager.SetOrderToFree(model.OrderId);
                    await UpdateFiltersAndItems();

                    break;
                case MenuItemModelId.OrderListItemContextCopy:

                    // Copy runs the new-order wizard with this order as BaseOrderId.
                    await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters()
                    { BaseOrderId = model.OrderId}, this);

                    break;

                case MenuItemModelId.OrderListItemContextAddToFavorites:

                    SharedPreferences.OrderListLastUsedOrderId = model.OrderId;
                    _orderManager.MarOrderAsFoldered(model.OrderId);
                    await UpdateFiltersAndItems();

                    break;

                case MenuItemModelId.OrderListItemContextRemoveFromFavorites:

                    SharedPreferences.OrderListLastUsedOrderId = model.OrderId;
                    _orderManager.MarkOrderAsUnFoldered(model.OrderId);
                    await UpdateFiltersAndItems();
                    break;

                case MenuItemModelId.OrderListItemContextReject:
                    await Navigation.NavigateToAsync<RejectOrderViewModel, RejectOrderViewModel.NavigationData>
                        (new RejectOrderViewModel.NavigationData(model.OrderId, GeneralModeType.OrderMode));
                    break;

                case MenuItemModelId.OrderListItemContextMap:
                    {
                        // Builds one map location from the row's coordinates and address, with the
                        // candidate addresses the map service derives from the work location
                        // parts.
                        var location = new OrderLocationViewModel(_orderManager, model.OrderId, model.Latitude, model.Longitude, model.WorkLocationFullAddress, model.OrderName.Value,
                            _mapService.GetAvailableAddresses(model.WorkPlace, model.WorkLocationAddress2, model.WorkLocationStreetNumber, model.WorkLocationPostNr, model.WorkLocationPostOffice,
                            model.WorkLocationAddress3, model.WorkLocationAddress4));

                        await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>
                            (new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel> {location}));
                        break;
                    }
                case MenuItemModelId.OrderListItemContextCall:
                    // Both phone numbers from the row's order list view are handed to the
                    // messaging service together with the dialog service.
                    _phoneMessaging.MakePhoneCall(Dialog, model.OrderListView.Phone1, model.OrderListView.Phone2);
                    break;

                case MenuItemModelId.OrderListItemContextTimers:
                    // With TMS and continuous timers in use, the full timers screen opens for this
                    // order; otherwise the simple timers screen opens with the order and 0 as its
                    // third argument.
                    if (Settings.TmsAndContinuousTimersInUse)
                    {
                      await Navigation.NavigateToAsync<TimersViewModel, TimersViewModel.NavigationData>(new TimersViewModel.NavigationData(true, model.OrderId));
                    }

                    else
                    {
                      await Navigation.NavigateToAsync<SimpleTimersViewModel, SimpleTimersViewModel.NavigationData>( 
                          SimpleTimersViewModel.NavigationData.WithOrder(true, model.OrderId, 0));
                    }
                    break;

                default:
                    await Dialog.ShowMessage(menuItem.LargeText, "Item context menu action");
                    break;
            }
        }

        /// <summary>
        /// Handles the screen menu. Refresh only acts in history mode, where it forces a history
        /// reload and then re-filters. List options opens a popup with the cached grouping list.
        /// Map and unsigned-items reuse the FAB handlers, and any other id goes to the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.EquipmentHistoryRefresh:
                    if (IsHistoryMode)
                    {
                        await UpdateHistoricalData(true);
                        await UpdateItemsAsync();
                    }
                    break;

                case MenuItemModelId.ListOptions:
                    var selectedGroupingId = GetGroupingFieldId();

                    // Find returns null when the stored grouping id is no longer in the cached
                    // list, for example if its category view was empty when the list was built;
                    // the popup then gets no preselected grouping.
                    var selectedGrouping = GroupingFieldList.Find(x => (GroupingFieldId)x.Key == selectedGroupingId);
                    var parameters = new OrderListListOptionsParameters(GroupingFieldList, selectedGrouping, OnListOptionsSave, GetScreenId());
                    await Dialog.ShowPopupAsync<OrderListListOptionsViewModel, OrderListListOptionsParameters>(parameters, PopupStyles.Default());
                    break;

                case MenuItemModelId.OrderListContextMap:
                    await ShowAllOrderOnMap();
                    break;

                case MenuItemModelId.UnsignedItems:
                    await OpenUnsignedItems();
                    break;

                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// Locations are built only from the rows currently in Items, and the List constructor
        /// materialises the lazy Select before navigation.
        /// </summary>
        private async Task ShowAllOrderOnMap()
        {
            var locations = Items.Select(model => new OrderLocationViewModel(_orderManager, model.OrderId,
                model.Latitude, model.Longitude, model.WorkLocationFullAddress, model.OrderName.Value,
                _mapService.GetAvailableAddresses(model.WorkPlace, model.WorkLocationAddress2, model.WorkLocationStreetNumber, model.WorkLocationPostNr, model.WorkLocationPostOffice,
                    model.WorkLocationAddress3, model.WorkLocationAddress4)));

            await Navigation.NavigateToAsync<MultiPinMapViewModel, BaseMapViewModel.NavigationData>(new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel>(locations)));
        }

        private async Task OpenUnsignedItems()
        {
            await Navigation.NavigateToAsync<SignLaterListViewModel, NullContext>();
        }

        /// <summary>
        /// Chooses one refresh path per batch, in priority order. Any timer change triggers a full
        /// refresh with the affected order ids, whose reason the comment below gives. Otherwise,
        /// any description change refreshes only the selected row. Otherwise, each changed order is
        /// refreshed individually. Afterwards the floating buttons are re-evaluated if orders or
        /// checklists changed.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var timerChanges = _timerChangeCollector.GetAffectedIds();
            var descriptionChanges = _descriptionChangeCollector.GetAffectedIds();
            var ordersAffectedIds = _orderChangesCollector.GetAffectedIds();
            if (timerChanges.Any(x=>x.Value.Any()))
            {
                //order list may change due to START REPORT -> order list is first in stack so here is better place for listing changes later
                //it may change because default sorting - orderId = 0, which indicates active timer in item background view colour  
                await ProcessDatabaseChangesUpdateAllItems(ordersAffectedIds);
            }
            else if (descriptionChanges.Any(x => x.Value.Any()))
            {
                // With no row selected, description changes refresh nothing. When description and
                // order changes arrive in the same batch, only this branch runs.
                if (SelectedItem != null)
                {
                    // The selected row is marked with the combined OrderDescription and Update
                    // flag, and the insert and delete entries are empty, so nothing is added or
                    // removed.
                    var selectedOrderChange = new Dictionary<DatabaseChangeType, List<int>>()
                    {
                        {DatabaseChangeType.OrderDescription |DatabaseChangeType.Update,new List<int>(){ SelectedItem.OrderId}},
                        {DatabaseChangeType.Insert,new List<int>()},
                        {DatabaseChangeType.Delete,new List<int>()},
                    };
                    await ProcessDatabaseChangesUpdateIndividualItems(selectedOrderChange, false);
                }
            }
            else
            {
                await ProcessDatabaseChangesUpdateIndividualItems(ordersAffectedIds, false);
            }

            var ordersChanged = ordersAffectedIds.Any(x => x.Value.Any());
            var checklistsChanged = _checklistChangesCollector.GetChanges().Any();
            if (ordersChanged || checklistsChanged)
            {
                UpdateFloatingButtonsVisibility();
            }
        }

        /// <summary>
        /// Loads equipment history through the handler, passing the equipment id, the
        /// service-orders flag and forceReload. A null result keeps the previous holder and sync
        /// text, so a failed refresh still shows the last data.
        /// </summary>
        private async Task UpdateHistoricalData(bool forceReload)
        {
            var data = await _equipmentHistoryMenuHandler.Handle((manager) => manager.GetOrdersHistory(Context.EquipmentId, Context.ServiceOrders, forceReload));

            if (data != null)
            {
                _historicalData = data;

                // The status text is the localized last-update label followed by the holder's sync
                // time, formatted with an optional year.
                HistorySyncDateTimeText = SharedStrings.Common_StatusLastUpdate + " " +
                        DateHelper.GetDateStringWithOptionalYear(_historicalData.SyncDateTime, true, true);
            }
        }

        /// <summary>
        /// In history mode the report opens through the equipment history handler; otherwise it
        /// navigates to the order summary report for this order.
        /// </summary>
        private async Task OpenOrderReport(OrderListItemTemplateViewModel model)
        {
            if (IsHistoryMode)
            {
                await _equipmentHistoryMenuHandler.Handle(MenuItemModelId.OrderListItemContextReport, model.InstallationId, model.OrderId);
            }
            else
            {
                var navParams = new OrderSummaryReportViewModel.NavigationData(model.OrderId, 0, true, false);
                await Navigation.NavigateToAsync<OrderSummaryReport.OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(navParams);
            }
        }

        /// <summary>
        /// Same split as OpenOrderReport, but for the service report: the history handler in
        /// history mode, the service report screen otherwise.
        /// </summary>
        private async Task OpenServiceOrderReport(OrderListItemTemplateViewModel model)
        {
            if (IsHistoryMode)
            {
                await _equipmentHistoryMenuHandler.Handle(MenuItemModelId.EquipmentHistoryServiceOrderReport, model.InstallationId, model.OrderId);
            }
            else
            {
                var navParams = new ServiceReportViewModel.NavigationData(model.OrderId, 0, false);
                await Navigation.NavigateToAsync<ServiceReport.ServiceReportViewModel, ServiceReportViewModel.NavigationData>(navParams);
            }
        }
        

        /// <summary>
        /// Applies the grouping chosen in the list options popup, then refreshes every row's parts
        /// with the current search info so the rows match the new grouping.
        /// </summary>
        private void OnListOptionsSave(PickerItem selectedGrouping)
        {
            OnGroupingFieldSelected(selectedGrouping);
            foreach (var item in Items)
            {
                item.RefreshParts(GetSearchInfo(), true);
            }
        }

        public async Task ShowNoteMessage(string message)
        {
            await Dialog.ShowPopupAsync<NotePopupViewModel, string>(message, PopupStyles.Medium());
        }

        /// <summary>
        /// Builds the row menu inputs. Free status is queried only outside history mode, so it is
        /// false there. Service orders count as extra. The timer flag is set only on the row of the
        /// active timer, as marked in UpdateItemsImplAsync.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(OrderListItemTemplateViewModel itemViewModel)
        {
            var hasFreeStatus = false;
            if (!IsHistoryMode)
            {
                hasFreeStatus = _orderManager.IsOrderFree(itemViewModel.OrderId);
            }

            var isExtra = itemViewModel.OrderListView.Type == OrderType.ServiceOrder;
            var hasTimer = itemViewModel.TimerStatus.HasValue;

            return new OrderListItemMenuParameters(MenuId.OrderListItemContextMenu, itemViewModel.OrderListView, hasFreeStatus, IsHistoryMode, isExtra, hasTimer);
        }

        private async Task AddNew()
        {
            await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters(), this);
        }

        private async Task AddWithKnownNumber()
        {
            await Navigation.NavigateToAsync<KnownOrderNumberViewModel, NullContext>();
        }

        /// <summary>
        /// Called with the map screen's result: a selected pin id opens that order's menu, while a
        /// null result or no selection does nothing.
        /// </summary>
        public async Task ReactivateAsync(BaseMapViewModel.ScreenResult result)
        {
            if (result != null)
            {
                if (result.SelectedModelId != null)
                {
                    await Navigation.NavigateToAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(result.SelectedModelId.Value));
                }
            }
        }

        /// <summary>
        /// Rebuilds a single row from a fresh order list item with the current search info, as used
        /// by the individual-item refresh path.
        /// </summary>
        protected override OrderListItemTemplateViewModel GetUpdatedModelByKey(int key)
        {
            var updatedOrderModel = _orderManager.GetOrderListItemModel(key);
            return new OrderListItemTemplateViewModel(this, updatedOrderModel, GetSearchInfo());
        }

        /// <summary>
        /// Navigation context for this screen, created through the static factories or the public
        /// rush constructor. The URL properties stay settable so the view model can clear them once
        /// handled. IsInterchangeableWith compares only the picker, history and rush flags, so
        /// contexts that differ in URL, equipment id or OrderIdToOpen count as interchangeable.
        /// </summary>
        public class NavigationData : IComparableContext
        {
            public UrlParseResultEquipment EquipmentUrl { get; set; }
            public UrlParseResultOrder OrderUrl { get; set; }
            public UrlParseResultHours HoursUrl { get; set; }

            public bool ServiceOrders { get; private set; }
            public int EquipmentId { get; private set; }
            public bool IsPickerMode { get; private set; }
            public bool IsRushMode { get; private set; }
            public bool IsHistoryMode { get; private set; }
            public Func<int, Task> PickedOrderIdCallback { get; private set; }
            public bool ShowNone { get; private set; }
            public bool ShowOnlyFromCalendar { get; private set; }
            public int OrderIdToOpen { get; set; }

            /// <summary>
            /// Null means no preselection; a value makes UpdateFiltersAndItems start on that group
            /// if a button for it exists.
            /// </summary>
            public OrdersListFilterType? PreselectedFilterType { get; set; }
            public bool IsFilterTypePreselected => PreselectedFilterType != null;

            private NavigationData()
            { }

            /// <summary>
            /// Picker context: taps hand the order id to the callback, rush mode is off and the
            /// calendar-only flag is passed through; ShowNone is stored as given.
            /// </summary>
            public static NavigationData PickerMode(Func<int, Task> pickedOrderIdCallback, bool showNone = false, bool showOnlyFromCalendar = false)
            {
                return new NavigationData
                {
                    IsPickerMode = true,
                    PickedOrderIdCallback = pickedOrderIdCallback,
                    ShowNone = showNone,
                    IsRushMode = false,
                    ShowOnlyFromCalendar = showOnlyFromCalendar,
                };
            }

            public static NavigationData OpenOrderMenu(int orderId)
            {
                return new NavigationData
                {
                    OrderIdToOpen = orderId,
                };
            }

            /// <summary>
            /// History context for one piece of equipment; ServiceOrders stays false, so taps open
            /// the order report.
            /// </summary>
            public static NavigationData OrdersHistory(int equipmentId)
            {
                return new NavigationData
                {
                    EquipmentId = equipmentId,
                    IsHistoryMode = true
                };
            }

            /// <summary>
            /// Same as OrdersHistory with ServiceOrders set, which changes both the history query
            /// and the report that a tap opens.
            /// </summary>
            public static NavigationData ServiceOrdersHistory(int equipmentId)
            {
                return new NavigationData
                {
                    EquipmentId = equipmentId,
                    ServiceOrders = true,
                    IsHistoryMode = true
                };
            }

            public static NavigationData FromEquipmentUrl(UrlParseResultEquipment urlParseResultEquipment)
            {
                return new NavigationData
                {
                    EquipmentUrl = urlParseResultEquipment,
                };
            }

            public static NavigationData FromOrderUrl(UrlParseResultOrder urlParseResultOrder)
            {
                return new NavigationData
                {
                    OrderUrl = urlParseResultOrder,
                };
            }

            public static NavigationData FromHoursUrl(UrlParseResultHours urlParseResultHours)
            {
                return new NavigationData
                {
                    HoursUrl = urlParseResultHours,
                };
            }

            /// <summary>
            /// Only another NavigationData whose picker, history and rush flags all match counts as
            /// interchangeable; any other object gives false.
            /// </summary>
            public bool IsInterchangeableWith(object otherContext)
            {
                if (otherContext is OrderListViewModel.NavigationData context)
                {
                    return context.IsPickerMode == IsPickerMode && context.IsHistoryMode == IsHistoryMode && context.IsRushMode == IsRushMode;
                }

                return false;
            }

            public NavigationData(bool isRushMode = false)
            {
                IsRushMode = isRushMode;
            }
        }
    }
}
