/*
 * Drives an equipment (installation) list screen whose behaviour depends on the navigation context
 * it receives. The modes are a standalone or per-customer list, a single or multi picker that
 * returns a ScreenResult, and the equipment attached to an order or to its service tasks. Factory
 * methods on NavigationData set the mode and filters. OnInitializeAsync reads them, restores the
 * saved display options and the list/tree choice, then loads rows through UpdateItemsImplAsync and
 * LoadItemsWithSearch. In tree mode a stack of parent groups decides which level is loaded: item
 * taps push onto it and GoToPrevGroupCommand pops it. Results from the details, filter and nested
 * picker screens come back through the ReactivateAsync overloads, which either patch single rows
 * or rewrite the order's equipment links.
 */
using System;
using NorbeVio.Dal.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Exceptions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.InstallationList.ListOptions;
using NorbeVio.Content.InstallationsFilterOptions;
using NorbeVio.Content.Map;
using NorbeVio.Content.ServiceReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StatusBar;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Shared;
using NorbeVio.Wizards.EquipmentSite.Equipment;
using NorbeVio.Wizards.EquipmentSite.Site;
using NorbeVio.Wizards.OrderWizard;
using NorbeVio.Resource;

using Newtonsoft.Json;
using Xamarin.Forms;
using Syncfusion.DataSource.Extensions;

namespace NorbeVio.Content.InstallationList
{
    /// <summary>
    /// Items, SelectedItem, Context, sorting and the UpdateItems/UpdateItemsAsync calls come from
    /// the generic base; this class supplies the overridden loading, menu and sorting hooks. It
    /// takes results from the filter options screen, from the details screen and from another
    /// instance of itself opened as a multi picker.
    /// </summary>
    [MasterViewModel]
    public class InstallationListViewModel : ListViewModelEx<InstallationListItemViewModel, InstallationListViewModel.NavigationData>, IAcceptsResult<InstallationsFilterOptionsViewModel.ScreenResult>, 
        IAcceptsResult<InstallationDetailsViewModel.ScreenResult>, IAcceptsResult<InstallationListViewModel.ScreenResult>
    {
        /// <summary>
        /// Mode, customer and order ids can only be set through the factory methods or
        /// constructors, while the picker flags stay publicly settable. The defaults give
        /// Standalone mode with no customer and both order ids at 0.
        /// </summary>
        public class NavigationData: IComparableContext
        {
            /// <summary>
            /// Single picker for one customer during order creation. ForNewOrder, ShowInstalledOnly
            /// and IgnoreFilter are passed on to GetInstallations. No subtree id is set, so
            /// IsSubtreePickerMode stays false.
            /// </summary>
            public static NavigationData PickerForNewOrder(int customerId, bool showInstalledOnly)
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.Picker,
                    CustomerId = customerId,
                    ForNewOrder = true,
                    ShowInstalledOnly = showInstalledOnly,
                    IgnoreFilter = true
                };
            }
            
            /// <summary>
            /// The selection is copied, so the Add and Remove calls in ChangeInstallationSelection
            /// do not touch the caller's list; null stays null and becomes an empty list in
            /// OnInitializeAsync. OrderIdForPickerMode lets a deselection warn when the order has
            /// entries linked to that equipment. An installationId of 0 leaves subtree mode off.
            /// </summary>
            public static NavigationData MultiPicker(int? customerId, int installationId, List<int> selectedInstallations, int orderId, bool showInstalledOnly, bool forNewOrder)
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.MultiPicker,
                    CustomerId = customerId,
                    SubtreePickerInstallationId = installationId,
                    IgnoreFilter = true,
                    SelectedInstallations = selectedInstallations != null ? new List<int>(selectedInstallations) : null,
                    OrderIdForPickerMode = orderId,
                    ShowInstalledOnly = showInstalledOnly,
                    ForNewOrder = forNewOrder
                };
            }
            
            /// <summary>
            /// Single picker limited to the subtree under installationId. Because the id is
            /// nonzero, LoadItemsWithSearch queries GetInstallationsFromSubtree, a call that
            /// receives no customer id.
            /// </summary>
            public static NavigationData Picker(int customerId, int installationId)
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.Picker,
                    CustomerId = customerId,
                    SubtreePickerInstallationId = installationId,
                    IgnoreFilter = true
                };
            }

            /// <summary>
            /// Standalone list for one customer. Having a CustomerId value is enough for
            /// OnInitializeAsync to enable the back button.
            /// </summary>
            public NavigationData(int customerId)
            {
                this.CustomerId = customerId;
            }
            
            /// <summary>
            /// Equipment linked to an order. A nonzero OrderIdInOrderEquipmentMode drives the owner
            /// name in the info bar, the report and add buttons, the order-related row actions and
            /// the relinking in ReactivateAsync(ScreenResult).
            /// </summary>
            public static NavigationData OrderInstallations(int orderId, int customerId)
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.OrderInstallations,
                    OrderIdInOrderEquipmentMode = orderId,
                    CustomerId = customerId
                };
            }

            /// <summary>
            /// Equipment of an order's service tasks, with no customer set. In this mode sorting
            /// changes do not reload the list, an extra remaining-tasks sort field is offered, and
            /// tapping a row returns its id the way a single picker does.
            /// </summary>
            public static NavigationData ServiceTasksInstallations(int orderId)
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.ServiceTasksInstallations,
                    OrderIdInOrderEquipmentMode = orderId
                };
            }

            /// <summary>
            /// The factory methods build on this constructor through object initializers; used on
            /// its own it gives Standalone mode.
            /// </summary>
            public NavigationData()
            {
            }

            /// <summary>
            /// Single picker over a subtree with no customer id; the selection button appears only
            /// in tree mode (see LoadItemsWithSearch).
            /// </summary>
            public static NavigationData SubtreePicker(int installationId)
            {
                return new NavigationData {
                    InstallationListMode = InstallationListMode.Picker,
                    SubtreePickerInstallationId = installationId,
                    IgnoreFilter = true
                };
            }

            /// <summary>
            /// Picker that keeps only Site-type rows. The filter runs in memory after
            /// GetInstallations, and the subtree branch of LoadItemsWithSearch returns before
            /// reaching it.
            /// </summary>
            public static NavigationData SiteSelector()
            {
                return new NavigationData
                {
                    InstallationListMode = InstallationListMode.Picker,
                    ShowSitesOnly = true,
                    IgnoreFilter = true
                };
            }

            /// <summary>
            /// Only the modes are compared; customer, order and selection are not. For example, two
            /// OrderInstallations contexts for different orders still return true.
            /// </summary>
            public bool IsInterchangeableWith(object otherContext)
            {
                return otherContext is NavigationData other && other.InstallationListMode == InstallationListMode;
            }

            public InstallationListMode InstallationListMode { get; private set; } = InstallationListMode.Standalone;
            public int? CustomerId { get; private set; }
            /// <summary>
            /// Two separate order ids. OrderIdForPickerMode is used by the multi picker's
            /// deselection check and by the child query in ProcessItemTappedAsync.
            /// OrderIdInOrderEquipmentMode marks the order and service-task screens and feeds every
            /// other order-related call.
            /// </summary>
            public int OrderIdForPickerMode { get; private set; }
            public int OrderIdInOrderEquipmentMode { get; private set; }
            public bool ShowSitesOnly { get; private set; }
            /// <summary>
            /// Null means no status filter; true keeps Installed only; false keeps Installed and
            /// New (see LoadItemsWithSearch).
            /// </summary>
            public bool? ShowInstalledOnly { get; set; }
            public bool ForNewOrder { get; set; }
            public int SubtreePickerInstallationId { get; set; }
            /// <summary>
            /// Any nonzero subtree id turns on subtree loading, whatever the mode is.
            /// </summary>
            public bool IsSubtreePickerMode => SubtreePickerInstallationId != 0;
            /// <summary>
            /// Initial ticks for the multi picker. OnInitializeAsync adopts this same list instance
            /// as the working selection.
            /// </summary>
            public List<int> SelectedInstallations;
            /// <summary>
            /// Passed back unchanged in the ScreenResult built by an item tap or by
            /// SelectEquipmentAndNavigateback.
            /// </summary>
            public string CallerMethodName { get; set; }
            /// <summary>
            /// Passed to GetInstallations in LoadItemsWithSearch; the child check in
            /// ProcessItemTappedAsync always passes false instead.
            /// </summary>
            public bool IgnoreFilter { get; set; }
        }
        
        /// <summary>
        /// Carries either one InstallationId (single pick, optionally with CallerMethodName) or a
        /// SelectedInstallations list (multi-picker confirm). The unused part keeps its default,
        /// which is 0 or null.
        /// </summary>
        public class ScreenResult
        {
            public int InstallationId { get; set; }

            public string CallerMethodName { get; }

            /// <summary>
            /// Holds the list instance passed to the constructor; this class makes no copy of it.
            /// </summary>
            public List<int> SelectedInstallations;

            public ScreenResult(int installationId)
            {
                InstallationId = installationId;
            }

            public ScreenResult(List<int> selectedInstallations)
            {
                SelectedInstallations = selectedInstallations;
            }

            public ScreenResult(int installationId, string callerMethodName)
            {
                InstallationId = installationId;
                this.CallerMethodName = callerMethodName;
            }
        }

        /// <summary>
        /// JsonIgnore keeps these services out of Newtonsoft.Json serialization of the view model.
        /// </summary>
        [JsonIgnore] private readonly IInstallationManager _installationManager;
        [JsonIgnore] private readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;
        [JsonIgnore] private readonly ICategoryManager _categoryManager;
        [JsonIgnore] private readonly IChecklistManager _checklistManager;
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly IFileManager _fileManager;
        [JsonIgnore] private readonly IMaterialManager _materialManager;
        [JsonIgnore] private readonly IParticipantsManager _participantsManager;
        [JsonIgnore] private readonly IMapService _mapService;
        private readonly IOrderWizardLauncher _orderWizardLauncher;
        /// <summary>
        /// Working selection of the multi picker. It is null until OnInitializeAsync sets it to the
        /// context's list or to a new empty list. RefreshStatusItems and
        /// ChangeInstallationSelection dereference it without a check, so both need initialization
        /// to have run first.
        /// </summary>
        private List<int> SelectedInstallations;
        /// <summary>
        /// Set near the end of OnInitializeAsync. Until then, setting SelectedListViewMode
        /// (including restoring the saved tree choice) only stores the preference and does not load
        /// items.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Always an InstallationListSearchBarViewModel; UpdateItemsImplAsync and ProcessUrl cast
        /// it to that type.
        /// </summary>
        public override SearchBarViewModelBase SearchBarVM { get; }
        protected override string ListItemNamePlural => SharedStrings.EquipmentList_ListItemName_Pl;
        protected override string ListItemNameSingular =>SharedStrings.EquipmentList_ListItemName_Si;

        /// <summary>
        /// Per-screen display options read from shared preferences by UpdateListOptionsLocal. These
        /// are plain properties with no change notification, and they are re-read after the options
        /// popup saves.
        /// </summary>
        public bool ShowPlaced { get; set; }
        public bool ShowServes { get; set; }
        public bool ShowModel { get; set; }
        public bool ShowSerialNo {get; set; }
        public bool ShowScanningValue {get; set; }
        public bool ShowCustomerAndAddress {get; set; }
        public bool ShowWarrantyExpires {get; set; }
        public bool ShowLastServiceDate {get; set; }
        public bool ShowLastRepairDate {get; set; }
        public ICommand CancelCommand { get; } 
        public ICommand OpenSearchBoxCommand { get; }
        public ICommand ReportCommand { get; }

        
        #region ListViewModes
        /// <summary>
        /// Picker mode covers the PickerForNewOrder, Picker, SubtreePicker and SiteSelector
        /// contexts.
        /// </summary>
        public bool IsSinglePickerMode => Context.InstallationListMode == InstallationListMode.Picker; 
        public bool IsMultiPickerMode => Context.InstallationListMode == InstallationListMode.MultiPicker;
        public bool IsSingleOrMultiPickerMode => IsSinglePickerMode || IsMultiPickerMode;

        private RadioButtonModel _selectedListViewMode;
        /// <summary>
        /// TreeViewMode compares against these instances by reference, so ListViewModes must hold
        /// these same two objects.
        /// </summary>
        private readonly RadioButtonModel _radioButtonModelList;
        private readonly RadioButtonModel _radioButtonModelTree;
        public List<RadioButtonModel> ListViewModes { get; } 
        
        public RadioButtonModel SelectedListViewMode
        {
            get => _selectedListViewMode;
            set
            {
                // Runs only when the value actually changes. The tree flag is stored under one key
                // for pickers and another for normal lists, so each kind remembers its own choice.
                if (SetField(ref _selectedListViewMode, value))
                {
                    OnPropertyChanged(nameof(TreeViewMode));
                    
                    if (IsSingleOrMultiPickerMode)
                    {
                        SharedPreferences.LastUsedEquipmentTreeViewForPicker = TreeViewMode;
                    }
                    else
                    {
                        SharedPreferences.LastUsedEquipmentTreeViewForNormal = TreeViewMode;
                    }
                    
                    // Skips the load during OnInitializeAsync, which loads the rows itself once
                    // _initialized is set.
                    if (_initialized)
                    {
                        UpdateItems();
                    }
                }
            }
        }

        /// <summary>
        /// True only while the tree radio model is selected; setting false selects the list model.
        /// </summary>
        public bool TreeViewMode
        {
            get => SelectedListViewMode == _radioButtonModelTree;
            set => SelectedListViewMode = value ? _radioButtonModelTree : _radioButtonModelList;
        }
        #endregion ListViewModes


        /// <summary>
        /// Needs multi picker mode and at least one selected id. A null list gives false, because
        /// the lifted comparison null &gt; 0 is false.
        /// </summary>
        public bool IsMultiPickerModeAndSelectionValid => IsMultiPickerMode && SelectedInstallations?.Count > 0;

        private bool _creatorButtonsAreVisible;
        public bool CreatorButtonsAreVisible
        {
            get => _creatorButtonsAreVisible;
            private set => SetField(ref _creatorButtonsAreVisible, value);
        }

        public ICollection<PairedStatusItems> StatusItems { get; private set; }

        /// <summary>
        /// Rebuilds the status bar lines for the multi-picker selection: up to four equipment
        /// names, then one line with the number of ids left. Example: seven ids that all resolve
        /// give four names, then a "more" line formatted with 7 - 4 = 3. Ids whose installation is
        /// not found are skipped and do not advance the counter. The collection is replaced and the
        /// notification raised by hand, because the property's setter does not notify.
        /// </summary>
        private void RefreshStatusItems()
        {
            var newStatusItems = new List<PairedStatusItems>();
            var counter = 0;
            foreach (var selectedInstallationsId in SelectedInstallations)
            {
                if (counter == 4 && SelectedInstallations.Count - 4>0)
                {
                    var item = new PairedStatusItems {
                        Left = new StatustItem {
                            Description = String.Format(SharedStrings.XMoreItems, SelectedInstallations.Count - 4), 
                            Value = "", 
                            HasValue=true
                        }
                    };
                    newStatusItems.Add(item);
                    break;
                }
                // Each id is looked up separately through the installation manager; a null result
                // skips that id.
                var model=_installationManager.GetInstallationById(selectedInstallationsId);
                if (model != null)
                {
                    // The display name combines the back-system id, the id and the name, depending
                    // on the DisplayEquipmentNumber setting.
                    var name = TextFormatters.CompileEquipmentName(model.BackSystemId, model.Id, model.InstallationName, Settings.DisplayEquipmentNumber);
                    var item = new PairedStatusItems {
                        Left = new StatustItem {
                            Description = name, 
                            Value = "", 
                            HasValue=true
                        }
                    };
                    newStatusItems.Add(item);
                    counter++;
                }
               
            }

            StatusItems = newStatusItems.ToObservableCollection();
            OnPropertyChanged(nameof(StatusItems));
        }
        

        /// <summary>
        /// The group whose children tree mode is showing. It is null at the root, and
        /// LoadItemsWithSearch turns that into parent id 0.
        /// </summary>
        public ItemGroupModel ParentItemGroup => ParentGroups.Count > 0 ? ParentGroups.Peek() : null;

        public ICommand StartEquipmentWizardCommand { get; }
        public ICommand StartSiteWizardCommand { get; }
        public ICommand GoToPrevGroupCommand { get; }
        public ICommand ConfirmSelectionCommand { get; }

        private IReadOnlyCollection<ItemGroupModel> _openedGroups;
        /// <summary>
        /// Breadcrumb from the root to the current group. A Stack enumerates newest first, so
        /// LoadItemsWithSearch reverses it before assigning.
        /// </summary>
        public IReadOnlyCollection<ItemGroupModel> OpenedGroups
        {
            get => _openedGroups;
            private set => SetField(ref _openedGroups, value);
        }
        /// <summary>
        /// Empty means root. ProcessItemTappedAsync pushes and GoToPrevGroupCommandHandler pops.
        /// </summary>
        protected Stack<ItemGroupModel> ParentGroups;

        /// <summary>
        /// Set once in OnInitializeAsync for order screens, with the notification raised by hand
        /// there.
        /// </summary>
        public bool IsReportButtonVisible { get; set; }
        public bool IsAddNewEquipmentToOrderButtonVisible { get; set; }

        /// <summary>
        /// Collects changes to the EquipmentComment table. ProcessDatabaseChanges only checks
        /// whether any affected ids were collected.
        /// </summary>
        private TableChangeCollector _commentChangeCollector;

        /// <summary>
        /// Called when a row's multi-select tick changes. Repeated calls for a state the list
        /// already has are ignored. Selecting adds the id. Deselecting asks for confirmation only
        /// when the picker was opened for an order that has entries linked to this equipment. If
        /// the user cancels, the id stays selected, the row's tick is set back on and the status
        /// bar is left as it was.
        /// </summary>
        public async void ChangeInstallationSelection(int installationId, bool selected)
        {
            if((selected && SelectedInstallations.Contains(installationId)) || (!selected && !SelectedInstallations.Contains(installationId)))
            {
                return;
            }

            if (selected)
            {
                SelectedInstallations.Add(installationId);
            }
            else
            {
                bool okAnswer = true;
                if (Context.OrderIdForPickerMode != 0 && _installationManager.OrderContainsEntriesLinkedToEquipment(Context.OrderIdForPickerMode, installationId))
                {
                    okAnswer = await Dialog.ShowMessage(SharedStrings.OrderEquipmentRemove, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                }

                if (okAnswer)
                {
                    SelectedInstallations.Remove(installationId);
                }
                else
                {
                    // Puts the row's tick back so the UI matches the unchanged selection.
                    InstallationListItemViewModel item = Items.FirstOrDefault(item => item.InstallationId == installationId);
                    if (item != null)
                    {
                        item.IsSelectedInMultiSelectMode = true;
                    }
                    return;
                }

            }
            OnPropertyChanged(nameof(IsMultiPickerModeAndSelectionValid));
            RefreshStatusItems();
        }

        /// <summary>
        /// Stores the services, subscribes to EquipmentComment table changes and builds the
        /// commands, search bar and list/tree radio models. Context is not read here except inside
        /// command lambdas at run time; everything that depends on the mode is set in
        /// OnInitializeAsync.
        /// </summary>
        public InstallationListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
            IInstallationManager installationManager, ICategoryManager categoryManager, IChecklistManager checklistManager,
            IOrderManager orderManager, IMaterialManager materialManager, IFileManager fileManager,
            IOrderWizardLauncher orderWizardLauncher, IMapService mapService, IEquipmentHistoryManager equipmentHistoryManager,
            IParticipantsManager participantsManager) : base(sharedPreferences, menuController, settingsManager)
        {
            _installationManager = installationManager;
            _categoryManager = categoryManager;
            _checklistManager = checklistManager;
            _orderManager = orderManager;
            _materialManager = materialManager;
            _fileManager = fileManager;
            _orderWizardLauncher = orderWizardLauncher;
            _mapService = mapService;
            _participantsManager = participantsManager;
            _equipmentHistoryMenuHandler = new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this);
            _commentChangeCollector = SubscribeTableChanges("EquipmentComment");

            NavigationBarVM.Title = SharedStrings.Common_Equipment;
            NavigationBarVM.ShowSearchButton = true;
            IsPartialResult = true;

            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            OpenSearchBoxCommand = new CustomCommand(() => ShowSearchBar());
            
            // The order id is read from the context when the command runs, not when it is built.
            ReportCommand = new CustomCommand(async () => {
                await Navigation.NavigateToAsync<ServiceReportViewModel, ServiceReportViewModel.NavigationData>(new ServiceReportViewModel.NavigationData(Context.OrderIdInOrderEquipmentMode, 0, false));
            });

            // The scan command comes from the base class; ThrottleSearch sets how typed search
            // text is handled.
            SearchBarVM = new InstallationListSearchBarViewModel
            {
                ScanCommand = LaunchScanCommand,
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
            };

            _radioButtonModelList = new RadioButtonModel("List")
            {
                Icon = NorbeVio.Resource.Graphics.Controls.ListViewModeList
            };

            _radioButtonModelTree = new RadioButtonModel("Tree")
            {
                Icon = NorbeVio.Resource.Graphics.Controls.ListViewModeTree
            };

            ListViewModes = new List<RadioButtonModel>()
            {
                _radioButtonModelList,
                _radioButtonModelTree
            };

            // Created empty, so tree mode starts at the root level.
            ParentGroups = new Stack<ItemGroupModel>();
            GoToPrevGroupCommand = new CustomCommand(GoToPrevGroupCommandHandler);
            
            StartEquipmentWizardCommand = new CustomCommand(async () => await ExecuteStartEquipmentWizard());
            StartSiteWizardCommand = new CustomCommand(async () => await ExecuteStartSiteWizard());
            // Returns the working selection list itself to the previous screen, where
            // ReactivateAsync(ScreenResult) applies it.
            ConfirmSelectionCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync(new ScreenResult(SelectedInstallations)));
        }

        /// <summary>
        /// The order of steps matters. ReloadOnSortingChanged is set before the base
        /// initialization. The tree preference is restored while _initialized is still false, so it
        /// does not start a load. SelectedInstallations must exist before RefreshStatusItems and
        /// UpdateItemsAsync read it. The button visibility for order screens counts Items, so it
        /// runs after the load.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            ReloadOnSortingChanged = Context.InstallationListMode != InstallationListMode.ServiceTasksInstallations;

            await base.OnInitializeAsync();
          
            if (Context.OrderIdInOrderEquipmentMode != 0)
            {
                ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(Context.OrderIdInOrderEquipmentMode);
            }

            UpdateListOptionsLocal();
            // Back navigation is offered when the screen was opened for something: a customer, a
            // picker, or an order's equipment. A plain standalone list without a customer gets
            // none.
            NavigationBarVM.CanGoBack = Context.CustomerId.HasValue || IsSingleOrMultiPickerMode ||
                                        Context.InstallationListMode == InstallationListMode.OrderInstallations ||
                                        Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations;

            TreeViewMode = IsSingleOrMultiPickerMode ? SharedPreferences.LastUsedEquipmentTreeViewForPicker : SharedPreferences.LastUsedEquipmentTreeViewForNormal;

            InvalidatePageMenu();
           
            // The creation buttons need the standalone mode, the EquipmentFull bit in the license
            // flags and the setting that allows adding equipment.
            CreatorButtonsAreVisible = Context.InstallationListMode == InstallationListMode.Standalone 
                                       && Settings != null && (HandymanFeature.EquipmentFull & Settings.LisensInfo) != 0
                                       && Settings.EditEquipmentRules_AllowAddEquipment;

            // The context's list is used directly, not copied; MultiPicker already made its own
            // copy.
            SelectedInstallations = Context.SelectedInstallations ?? new List<int>();
           
            _initialized = true;
          
            RefreshStatusItems();
          
            await UpdateItemsAsync();
          
            if (Context.OrderIdInOrderEquipmentMode != 0)
            {
                // The report button needs a service order with more than one row. The add button
                // needs a non-service order, the AutoSyncInnstillinger flag, and every row
                // belonging to the order's customer. Example: three rows that all carry the
                // order's CustomerId give a count of 0, so the add button can show.
                var orderModel=_orderManager.GetOrderModel(Context.OrderIdInOrderEquipmentMode);
                IsReportButtonVisible = OrderType.ServiceOrder.Equals(orderModel.Type) && Items.Count>1;
                var count=Items?.Count(item => item.CustomerId != orderModel.CustomerId)??0;
                IsAddNewEquipmentToOrderButtonVisible = !OrderType.ServiceOrder.Equals(orderModel.Type)
                                                        && (SettingsManager.GetSettings().AutoSyncInnstillinger).HasFlag(AutoSyncInnstillinger.ShowAddEquipmentButtonOnEquipmentListInSelectionModeInDetails)
                                                        && count == 0;
                OnPropertyChanged(nameof(IsReportButtonVisible));
                OnPropertyChanged(nameof(IsAddNewEquipmentToOrderButtonVisible));
            }
        }

        /// <summary>
        /// Handles only comment changes, and only for the selected row. When any comment id was
        /// collected, that row is reloaded and just its HasComments flag is copied over, so other
        /// rows and fields keep their values. The changes argument itself is not examined.
        /// </summary>
        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            if(_commentChangeCollector.GetAffectedIds().Any(x => x.Value.Any()) && SelectedItem != null)
            {
                InstallationListItemViewModel updatedItem = GetUpdatedModelByKey(SelectedItem.InstallationId);
                if(updatedItem != null)
                {
                    SelectedItem.HasComments = updatedItem.HasComments;
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloads one row with the same order id and service-task flag the list uses, then wraps
        /// it through BuildItemVM.
        /// </summary>
        protected override InstallationListItemViewModel GetUpdatedModelByKey(int key)
        {
            var model = _installationManager.GetInstallationListItemById(key, Context.OrderIdInOrderEquipmentMode, Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations);
            return BuildItemVM(model);
        }

        /// <summary>
        /// Applies the list returned by the nested multi picker. Every displayed row missing from
        /// that list is unlinked from the order. If one of them was the order's default equipment,
        /// a new default is chosen after UpdateOrderEquipments has stored the new links. A null or
        /// empty list, including a single-pick result that carries only an id, does nothing.
        /// </summary>
        public async Task ReactivateAsync(ScreenResult result)
        {
            var setNewDefaultEquipmentForOrder = false;
            if (result?.SelectedInstallations!=null && result.SelectedInstallations.Count>0)
            {
                if (Context.OrderIdInOrderEquipmentMode != 0)
                {
                    // Only the rows currently in Items are compared with the returned list.
                    Items.ForEach(item =>
                    {
                        if (!result.SelectedInstallations.Contains(item.InstallationId))
                        {
                            _installationManager.DeleteOrderEquipment(Context.OrderIdInOrderEquipmentMode, item.InstallationId);
                            if (item.IsDefaultOrderInstallation)
                            {
                                setNewDefaultEquipmentForOrder = true;
                            }
                        }
                    });
                    // Runs before SetNewDefaultEquipmentForOrder so the replacement default can be
                    // picked from the newly linked equipment.
                    _installationManager.UpdateOrderEquipments(result.SelectedInstallations, Context.OrderIdInOrderEquipmentMode);
                    if (setNewDefaultEquipmentForOrder)
                    {
                        SetNewDefaultEquipmentForOrder();
                    }
                    // Marks the order as changed, then forces a reload so the rows match the new
                    // links.
                    _orderManager.MarkOrderAsChanged(Context.OrderIdInOrderEquipmentMode);
                    await UpdateItemsAsync(true);
                }
                else
                {
                    // With no order id there is nowhere to save the selection. The error is logged
                    // with the navigation stack's type names and the serialized context.
                    var extendedData = new Dictionary<string, string>();
                    var navStackData = string.Join(";", Navigation.NavigationStack.Select(x => x?.GetType()?.Name ?? "null"));
                    extendedData.Add("NavigationStack", navStackData);
                    var contextData = JsonConvert.SerializeObject(Context);
                    extendedData.Add("Context", contextData);
                    Logger.Error(new Exception("InstallationList OrderIdInOrderEquipmentMode 0"), extendedData);
                }
            }
        }

        /// <summary>
        /// Picks the order's new default from the equipment now linked to it. The first choice is a
        /// linked item with EquipmentType 1 other than the current default; failing that, any other
        /// linked item. If nothing qualifies, the order is left as it is. The order is saved here
        /// but not marked as changed; both callers do that afterwards.
        /// </summary>
        private void SetNewDefaultEquipmentForOrder()
        {
            var orderModelTemp = _orderManager.GetOrderModel(Context.OrderIdInOrderEquipmentMode);
            var newSelectedItems = _installationManager.GetInstallationLinkedToOrder(Context.OrderIdInOrderEquipmentMode, 0);

            var newDefaultInstallation = newSelectedItems.FirstOrDefault(item => item.EquipmentType == 1 && item.Id != orderModelTemp.InstallationID);

            if (newDefaultInstallation == null)
            {
                newDefaultInstallation = newSelectedItems.FirstOrDefault(item => item.Id != orderModelTemp.InstallationID);
            }

            if (newDefaultInstallation != null)
            {
                orderModelTemp.InstallationID = newDefaultInstallation.Id;
                _orderManager.SaveOrderModel(orderModelTemp);
            }
        }

        public ICommand AddNewEquipmentToOrderCommand => new CustomCommand(async () =>
        {
            // ServiceReport orders open the picker with installed equipment only. Other order
            // types pass false, which lists both Installed and New.
            bool showEquipmentDefaultOnly = _orderManager.GetOrderModel(Context.OrderIdInOrderEquipmentMode).Type == OrderType.ServiceReport;
            
            // The ids already linked to the order become the picker's initial ticks.
            var addedItemsBeforeCurrentCommand=
                _installationManager.GetInstallationLinkedToOrder(Context.OrderIdInOrderEquipmentMode, 0)
                    .Select(item => item.Id).ToList();
            
            var parameters = NavigationData.MultiPicker(Context.CustomerId, installationId:0, addedItemsBeforeCurrentCommand,
                Context.OrderIdInOrderEquipmentMode, showInstalledOnly: showEquipmentDefaultOnly, forNewOrder: false);
           
            // Opens another instance of this view model. Its confirmed list comes back to
            // ReactivateAsync(ScreenResult) on this instance.
            await Navigation.NavigateToAsync<InstallationListViewModel, NavigationData>(parameters);
        });

        /// <summary>
        /// The page menu button is always shown, whatever the mode.
        /// </summary>
        protected override void InvalidatePageMenu() => NavigationBarVM.ShowPageMenuButton = true;

        private async Task ExecuteStartEquipmentWizard()
        {
            var wizardController = new EquipmentWizardController(Navigation, _installationManager, _categoryManager,
                    _checklistManager, _orderManager, _materialManager, _fileManager, SettingsManager, _participantsManager,
                    this);

            // Starts creation with no preset parent installation or customer; the row menu variant
            // passes both.
            await wizardController.RunCreateNewFlow(null, null);
        }

        private async Task ExecuteStartSiteWizard()
        {
                var wizardController = new SiteWizardController(Navigation, _installationManager, _fileManager, this);
                await wizardController.RunCreateNewFlow(null, null);
        }

        /// <summary>
        /// Search parameters are built only while the search bar is active, so search text that is
        /// still set but hidden does not filter. Items is replaced with a new collection, and then
        /// each row's tick is set from the working selection. A null Context returns without
        /// touching Items.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            if (Context == null)
            {
                return Task.CompletedTask;
            }

            var searchBarModel = (InstallationListSearchBarViewModel) SearchBarVM;

            InstallationSearchParameters searchParameters = null;
            
            if(NavigationBarVM.SearchActivated)
            {
                searchParameters = new InstallationSearchParameters()
                {
                    SearchText = searchBarModel.SearchText,
                    SearchIn = searchBarModel.SelectedSearchField
                };
            }
            var newItemVMs = LoadItemsWithSearch(searchParameters);
            Items = new ObservableCollection<InstallationListItemViewModel>(newItemVMs);

            // Null before OnInitializeAsync assigns the selection, so no ticks are set in that
            // case.
            if(SelectedInstallations != null)
            {
                Items.ForEach(item =>
                {
                    item.IsSelectedInMultiSelectMode = SelectedInstallations.Contains(item.InstallationId);
                });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Order and service-task lists use the base count. All other modes ask the manager for the
        /// equipment count of the context's customer, which may be null.
        /// </summary>
        protected override int GetTotalItemsCount()
        {
            if(Context.InstallationListMode == InstallationListMode.OrderInstallations || Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations)
            {
                return base.GetTotalItemsCount();
            }

            return _installationManager.GetEquipmentCount(Context.CustomerId);
        }

        /// <summary>
        /// Chooses the data source by mode. Tree mode asks only for the children of the current
        /// group (0 at the root); list mode passes null and gets a flat list. Subtree pickers query
        /// below SubtreePickerInstallationId without sorting, status filter or customer. Other
        /// modes call GetInstallations with all of the context's filters. The Select is deferred,
        /// so row view models are built when UpdateItemsImplAsync copies the result into its
        /// collection.
        /// </summary>
        private IEnumerable<InstallationListItemViewModel> LoadItemsWithSearch(InstallationSearchParameters searchParameters)
        {
            // Example: ShowInstalledOnly true gives [Installed]; false gives [Installed, New];
            // null gives no status filter.
            var statusFilter = Context.ShowInstalledOnly != null
                ? (Context.ShowInstalledOnly.Value
                    ? new[] {InstallationStatus.Installed}
                    : new[] {InstallationStatus.Installed, InstallationStatus.New})
                : null;

            int? parentId = null;
            if (TreeViewMode)
            {
                // Parent id 0 asks for the top level when no group is open.
                parentId = ParentItemGroup?.Id ?? 0;
                OpenedGroups = ParentGroups.Reverse().ToList();
            }

            if (Context.IsSubtreePickerMode)
            {
                var all = _installationManager.GetInstallationsFromSubtree(Context.SubtreePickerInstallationId, 
                    parentId, searchParameters);
                
                var items = all
                    .Select(model =>
                    {
                        var itemVM = BuildItemVM(model);
                        // Subtree rows get no context menu; their selection button is shown only
                        // in tree mode.
                        itemVM.ShowItemContextMenu = false;
                        itemVM.ShowSelectionButton = TreeViewMode;
                        return itemVM;
                    });
                return items;
            }

            var installations = _installationManager.GetInstallations(Context.CustomerId, Context.OrderIdInOrderEquipmentMode, 
                parentId, GetSortingInfo(), searchParameters, statusFilter, Context.ForNewOrder, Context.IgnoreFilter, Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations);

            if (Context.ShowSitesOnly)
            {
                // Site filtering happens after the query, so sorting and other filters have
                // already been applied.
                installations = installations.Where(x => x.EquipmentType == InstallationType.Site);
            }

            return installations
                .Select(model =>
                {
                    var itemVM = BuildItemVM(model);
                    // Pickers hide the per-row context menu; every other mode shows it.
                    itemVM.ShowItemContextMenu = !IsSingleOrMultiPickerMode;
                    return itemVM;
                });
        }

        /// <summary>
        /// Each row gets this view model as its owner, plus the equipment-number and
        /// workplace-address display settings and the multi-picker flag.
        /// </summary>
        private InstallationListItemViewModel BuildItemVM(InstallationItemModel model)
        {
            return new InstallationListItemViewModel(this, model, Settings.DisplayEquipmentNumber, SettingsLocal.OrderListDisplayWorkplaceAddress, IsMultiPickerMode);
        }

        /// <summary>
        /// Reads each display flag from shared preferences, keyed by this screen's id and a field
        /// id. GetScreenId adds a suffix for the order and service-task modes, so those lists store
        /// their options apart from the other lists.
        /// </summary>
        private void UpdateListOptionsLocal()
        {
            ShowPlaced = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_Placed"
            });

            ShowServes = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_Serves"
            });

            ShowModel = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_Model"
            });

            ShowSerialNo = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_SerialNo"
            });

            ShowScanningValue = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_ScanningValue"
            });

            ShowCustomerAndAddress = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_CustomerAndAddress"
            });

            ShowWarrantyExpires = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_WarrantyExpires"
            });

            ShowLastServiceDate = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_LastServiceDate"
            });

            ShowLastRepairDate = SharedPreferences.GetInstallationListOption(new InstallationListOptionsSavingModel
            {
                ScreenId = GetScreenId(),
                FieldId = "InstallationList_LastRepairDate"
            });
        }

        /// <summary>
        /// In tree mode a tap first checks whether the item has children. If it does, that group is
        /// opened and the list reloads instead of selecting the item. A childless item in a subtree
        /// picker only shows a toast. Otherwise single pickers and the service-tasks list return
        /// the id with CallerMethodName, and every other mode, the multi picker included, opens the
        /// details screen with the order id.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(InstallationListItemViewModel itemViewModel)
        {
            await base.ProcessItemTappedAsync(itemViewModel);
            if (TreeViewMode)
            {
                // Search is switched off, so the child level loads without the previous search
                // text.
                NavigationBarVM.SearchActivated = false;
                // The check uses no search, no status filter and IgnoreFilter false, and passes
                // OrderIdForPickerMode as the order id.
                var installations = _installationManager.GetInstallations(Context.CustomerId, Context.OrderIdForPickerMode,
                    parentInstallationId: itemViewModel.InstallationId, GetSortingInfo(), null, null, Context.ForNewOrder, false, false);
                var installationFilter=installations.ToList();
                if (installationFilter.Any())
                {
                    // The group's id and name come from the tapped row, so the breadcrumb shows
                    // the installation name.
                    var itemGroup = new ItemGroupModel(itemViewModel.InstallationId, 
                        itemViewModel.InstallationName, itemViewModel.InstallationName, true);
                    ParentGroups.Push(itemGroup);
                    await UpdateItemsAsync();
                    return;
                }

                if (Context.IsSubtreePickerMode)
                {
                    await Dialog.ShowToast(SharedStrings.InstallationList_NotAvailable);
                    return;
                }
            }
            
            // Single pickers and the service-tasks list hand the tapped id back instead of opening
            // details.
            if (IsSinglePickerMode || Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations)
            {
                await Navigation.NavigateBackAsync(new ScreenResult(itemViewModel.InstallationId, Context.CallerMethodName));
            }
            else
            {
                var data = new InstallationDetailsViewModel.NavigationData(itemViewModel.InstallationId, Context.OrderIdInOrderEquipmentMode);
                await Navigation.NavigateToAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(data);
            }
        }

        /// <summary>
        /// Handles a row menu action after the base handler has run. The creation actions preset
        /// the tapped installation and its customer. The order and quote actions differ only in
        /// OrderType: ServiceReport for repair, ServiceOrder for installation.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, InstallationListItemViewModel itemViewModel)
        {
            await base.ProcessListItemMenuAsync(menuItem, itemViewModel);
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.EquipmentListNewEquipment:
                {
                    var anInstallation = _installationManager.GetInstallationById(itemViewModel.InstallationId);
                    var aCustomer = anInstallation.Customer;
                    var aWizard = new EquipmentWizardController(Navigation, _installationManager, _categoryManager,
                        _checklistManager, _orderManager, _materialManager, _fileManager, SettingsManager, _participantsManager,
                        this);
    
                    await aWizard.RunCreateNewFlow(anInstallation, aCustomer);
                    break;
                }
                case MenuItemModelId.EquipmentListNewSite:
                {
                    var anInstallation = _installationManager.GetInstallationById(itemViewModel.InstallationId);
                    var aCustomer = anInstallation.Customer;
                    var aWizard = new SiteWizardController(Navigation, _installationManager, _fileManager,
                        this);

                    await aWizard.RunCreateNewFlow(anInstallation, aCustomer);
                    break;
                }
                case MenuItemModelId.EquipmentListNewRepairOrder:
                    await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters
                    {
                        PredefinedInstallationId = itemViewModel.InstallationId,
                        PredefinedOrderType = OrderType.ServiceReport,
                        PredefinedCustomerId = itemViewModel.CustomerId
                    }, this);
                    break;
                case MenuItemModelId.EquipmentListNewInstallationOrder:
                    await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters
                    {
                        PredefinedInstallationId = itemViewModel.InstallationId,
                        PredefinedOrderType = OrderType.ServiceOrder,
                        PredefinedCustomerId = itemViewModel.CustomerId
                    }, this);
                    break;
                case MenuItemModelId.EquipmentListMap:
                    // Collects candidate addresses from the row's address parts and shows the row
                    // on a single-pin map.
                    var addresses = _mapService.GetAvailableAddresses(itemViewModel.Address1, itemViewModel.Address2, itemViewModel.StreetNumber, itemViewModel.PostalNumber, itemViewModel.PostalPlace, itemViewModel.Address3, itemViewModel.Address4);
                    var model = new BaseLocationViewModel(itemViewModel.InstallationId, 0, 0, itemViewModel.Address, string.Empty, addresses);
                    await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel> { model }));
                    break;
                case MenuItemModelId.DeleteInstallation:
                    {
                    // Deletes only after confirmation, then removes just that row instead of
                    // reloading the list.
                    bool okAnswer = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    if (okAnswer)
                    {
                        _installationManager.DeleteInstallation(itemViewModel.InstallationId);
                        await RemoveItem(itemViewModel);
                    }
                        break;
                    }
                case MenuItemModelId.InstallationDetails:
                    await Navigation.NavigateToAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
                        new InstallationDetailsViewModel.NavigationData(itemViewModel.InstallationId, Context.OrderIdInOrderEquipmentMode));
                    break;

                case MenuItemModelId.EquipmentHistory:
                    await _equipmentHistoryMenuHandler.ShowPopupMenu(itemViewModel.InstallationId);
                    break;
                
                case MenuItemModelId.EquipmentListNewRepairQuote:
                    await _orderWizardLauncher.RunWizardNewQuoteFlow(new OrderWizardLauncherParameters
                    {
                        PredefinedInstallationId = itemViewModel.InstallationId,
                        PredefinedOrderType = OrderType.ServiceReport,
                        PredefinedCustomerId = itemViewModel.CustomerId
                    }, this);
                    break;
                case MenuItemModelId.EquipmentListNewInstallationQuote:
                    await _orderWizardLauncher.RunWizardNewQuoteFlow(new OrderWizardLauncherParameters
                    {
                        PredefinedInstallationId = itemViewModel.InstallationId,
                        PredefinedOrderType = OrderType.ServiceOrder,
                        PredefinedCustomerId = itemViewModel.CustomerId
                    }, this);
                    break;
                case MenuItemModelId.EquipmentListSetDefaultInstallation:
                    // Only meaningful on order screens; with no order id the action does nothing.
                    if (Context.OrderIdInOrderEquipmentMode != 0)
                    {
                        var orderModelTemp = _orderManager.GetOrderModel(Context.OrderIdInOrderEquipmentMode);
                        // Before the default moves, the old default gets an order installation
                        // link (created with false) if CheckOrderInstallation finds none. The
                        // tapped row then becomes the order's InstallationID and the list reloads.
                        if (!_installationManager.CheckOrderInstallation(orderModelTemp.Id, orderModelTemp.InstallationID))
                        {
                            _installationManager.CreateOrderInstallation(orderModelTemp.Id, orderModelTemp.InstallationID, false);
                        }
                        orderModelTemp.InstallationID = itemViewModel.InstallationId;
                        _orderManager.SaveOrderModel(orderModelTemp);
                        _orderManager.MarkOrderAsChanged(Context.OrderIdInOrderEquipmentMode);
                        UpdateItems(true);
                    }
                    break;
                case MenuItemModelId.EquipmentListDeleteOrderInstallation:
                {
                    // The last remaining row cannot be removed from the order.
                    if (Items.Count <= 1)
                    {
                        break;
                    }
                    bool okAnswer = true;
                    // Confirmation is asked only when the order has entries linked to this
                    // equipment.
                    if(_installationManager.OrderContainsEntriesLinkedToEquipment(Context.OrderIdInOrderEquipmentMode, itemViewModel.InstallationId))
                    {
                        okAnswer = await Dialog.ShowMessage(SharedStrings.OrderEquipmentRemove, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    }
                    if (okAnswer)
                    {
                        _installationManager.DeleteOrderEquipment(Context.OrderIdInOrderEquipmentMode, itemViewModel.InstallationId);
                        // Removing the default needs a new default and a full reload, because the
                        // default marker moves to another row; other rows are simply removed from
                        // the list.
                        if (itemViewModel.IsDefaultOrderInstallation)
                        {
                            SetNewDefaultEquipmentForOrder();
                            await UpdateItemsAsync(true);
                        }
                        else
                        {
                            await RemoveItem(itemViewModel);
                        }
                        _orderManager.MarkOrderAsChanged(Context.OrderIdInOrderEquipmentMode);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The order model is loaded only on order screens and is null otherwise. The tree flag,
        /// mode and row count are passed along with the row's model.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(InstallationListItemViewModel itemViewModel)
        {
            OrderModel orderModel = null;
            if(Context.OrderIdInOrderEquipmentMode != 0)
            {
                orderModel = _orderManager.GetOrderModel(Context.OrderIdInOrderEquipmentMode);
            }
            return new EquipmentListItemMenuParameters(MenuId.EquipmentListContextMenu, itemViewModel._model, null, isContext: true, 
                TreeViewMode, Context.InstallationListMode, Items.Count, orderModel);
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.InstallationListScreenMenu);
        }

        /// <summary>
        /// Callback handed to the options popup: it re-reads the display flags and forces a reload.
        /// </summary>
        private void OnListOptionsSave()
        {
            UpdateListOptionsLocal();
            UpdateItems(true);
        }
        
        /// <summary>
        /// Example: the base id plus "_OrderInstallations" in order mode. Pickers and standalone
        /// lists share the plain base id.
        /// </summary>
        protected override string GetScreenId()
        {
            var parentScreenId = base.GetScreenId();
            var currentScreenSpecificName = "";
            switch (Context.InstallationListMode)
            {
                case InstallationListMode.OrderInstallations:
                    currentScreenSpecificName = "_OrderInstallations";
                    break;
                case InstallationListMode.ServiceTasksInstallations:
                    currentScreenSpecificName = "_ServiceTasksInstallations";
                    break;
            }
            return parentScreenId + currentScreenSpecificName;
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.ListOptions:
                {
                    // The popup receives this screen's id and OnListOptionsSave, so saved options
                    // are re-read right away.
                    var parameters = new InstallationListOptionsParameters(GetScreenId(), OnListOptionsSave);
                    await Dialog.ShowPopupAsync<InstallationListOptionsViewModel, InstallationListOptionsParameters>(parameters, PopupStyles.Default());
                    break;
                }
                case MenuItemModelId.FilterOptions:
                    // The filter screen's result returns through
                    // ReactivateAsync(InstallationsFilterOptionsViewModel.ScreenResult).
                    await Navigation.NavigateToAsync<InstallationsFilterOptionsViewModel, NullContext>(null);
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }


        /// <summary>
        /// The list is built once and cached in SortingFieldList. The remaining-tasks field is
        /// added only when the list is first built in service-tasks mode.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            if (SortingFieldList == null)
            {
                SortingFieldList = new List<SortingField>()
                {
                    new SortingField(SortingFieldId.InstallationList_Name, SharedStrings.InstallationList_Sorting_Name),
                    new SortingField(SortingFieldId.InstallationList_Customer, SharedStrings.InstallationList_Sorting_Customer),
                    new SortingField(SortingFieldId.InstallationList_Address, SharedStrings.InstallationList_Sorting_Address),
                    new SortingField(SortingFieldId.InstallationList_Placed, SharedStrings.EquipmentEditor_InfoPlaced),
                    new SortingField(SortingFieldId.InstallationList_Serves, SharedStrings.EquipmentEditor_InfoEquipmentServes),
                    new SortingField(SortingFieldId.InstallationList_Model, SharedStrings.EquipmentList_ListItemManufacturerAndModel),
                    new SortingField(SortingFieldId.InstallationList_SerialNumber, SharedStrings.EquipmentEditor_InfoSerialNumber),
                    new SortingField(SortingFieldId.InstallationList_ScanningValue, SharedStrings.EquipmentEditor_InfoScanningValue),
                    new SortingField(SortingFieldId.InstallationList_Warranty, SharedStrings.EquipmentEditor_WarrantyEndDate),
                    new SortingField(SortingFieldId.InstallationList_LastService, SharedStrings.EquipmentList_LastService),
                    new SortingField(SortingFieldId.InstallationList_LastRepair, SharedStrings.EquipmentList_LastRepair),
                };
                if(Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations)
                {
                    SortingFieldList.Add(new SortingField(SortingFieldId.InstallationList_UnfinishedTasks, SharedStrings.EquipmentList_Finished));
                }
            }

            return SortingFieldList;
        }

        /// <summary>
        /// Maps a sort field to the property names used by the sort. Customer and address sorts add
        /// tie-breakers, EquipmentType descending and then name ascending, whatever direction was
        /// chosen. An unknown id gives an empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var fieldDescriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {

                case SortingFieldId.InstallationList_Name:
                    fieldDescriptors.Add(new FieldDescriptor("InstallationName", direction));
                    break;

                case SortingFieldId.InstallationList_Customer:
                    // Customer name
                    fieldDescriptors.Add(new FieldDescriptor("CustomerName", direction));
                    fieldDescriptors.Add(new FieldDescriptor("EquipmentType", SortingOrder.Desc));
                    // Name
                    fieldDescriptors.Add(new FieldDescriptor("InstallationName", SortingOrder.Asc));
                    break;

                case SortingFieldId.InstallationList_Address:
                    // Address
                    fieldDescriptors.Add(new FieldDescriptor("Address", direction));
                    fieldDescriptors.Add(new FieldDescriptor("EquipmentType", SortingOrder.Desc));
                    // Name
                    fieldDescriptors.Add(new FieldDescriptor("InstallationName", SortingOrder.Asc));
                    break;
                case SortingFieldId.InstallationList_Placed:
                    fieldDescriptors.Add(new FieldDescriptor("Placed", direction));
                    break;

                case SortingFieldId.InstallationList_Serves:
                    fieldDescriptors.Add(new FieldDescriptor("Serves", direction));
                    break;

                case SortingFieldId.InstallationList_Model:
                    fieldDescriptors.Add(new FieldDescriptor("ManufacturerAndModel", direction));
                    break;

                case SortingFieldId.InstallationList_SerialNumber:
                    fieldDescriptors.Add(new FieldDescriptor("SerialNumber", direction));
                    break;

                case SortingFieldId.InstallationList_ScanningValue:
                    fieldDescriptors.Add(new FieldDescriptor("ScanningValue", direction));
                    break;

                case SortingFieldId.InstallationList_Warranty:
                    fieldDescriptors.Add(new FieldDescriptor("WarrantyExpires", direction));
                    break;

                case SortingFieldId.InstallationList_LastService:
                    fieldDescriptors.Add(new FieldDescriptor("LastServiceDate", direction));
                    break;

                case SortingFieldId.InstallationList_LastRepair:
                    fieldDescriptors.Add(new FieldDescriptor("LastRepairDate", direction));
                    break;
                case SortingFieldId.InstallationList_UnfinishedTasks:
                    fieldDescriptors.Add(new FieldDescriptor("ServiceTasksRemaining", direction));
                    break;
            }

            return fieldDescriptors;
        }

    

        #region SearchEquipmentAndNavigateBack
        
        /// <summary>
        /// Returns a single id to the caller the way a picker tap does, whatever the current mode.
        /// </summary>
        public async Task SelectEquipmentAndNavigateback(int installationId)
        {
            await Navigation.NavigateBackAsync(new ScreenResult(installationId, Context.CallerMethodName));
        }
        #endregion SearchEquipmentAndNavigateBack

        /// <summary>
        /// Pops groups until the chosen breadcrumb group is on top, then reloads its children.
        /// Example: with stack A &gt; B &gt; C, choosing A pops C and B. An id that is not on the
        /// stack pops every group, and the root is shown.
        /// </summary>
        private async Task GoToPrevGroupCommandHandler(object arg)
        {
            var newParentGroup=(ItemGroupModel) arg;
            
            while (ParentGroups.Any() && ParentGroups.Peek().Id != newParentGroup.Id)
            {
                ParentGroups.Pop();
            }
            
            await UpdateItemsAsync();
        }

        /// <summary>
        /// Reloads only when the filter screen reports changed settings.
        /// </summary>
        public async Task ReactivateAsync(InstallationsFilterOptionsViewModel.ScreenResult result)
        {
            if (result.SettingsChanged)
            {
                await UpdateItemsAsync();
            }
        }

        /// <summary>
        /// Patches one row on the main thread after the details screen reports a change; nonzero
        /// ids only. An existing row is replaced in place. A new id is first linked to the order on
        /// order screens. It is then inserted at the top and selected when it belongs to the level
        /// being shown; otherwise only the total count grows. The returned task does not wait for
        /// the main-thread work.
        /// </summary>
        public Task ReactivateAsync(InstallationDetailsViewModel.ScreenResult result)
        {
            if(result.ShouldReload && result.InstallationId != 0)
            {
                ThreadHelper.BeginInvokeOnMainThread(() =>
                {
                    var updatedModel = _installationManager.GetInstallationListItemById(result.InstallationId, Context.OrderIdInOrderEquipmentMode, Context.InstallationListMode == InstallationListMode.ServiceTasksInstallations);
                    if (updatedModel != null)
                    {
                        // update list item
                        var sameParent = true;
                        var newItem = BuildItemVM(updatedModel);
                        var sameItemInList = Items.FirstOrDefault(model => model.InstallationId == result.InstallationId);
                        if (sameItemInList != null)
                        {
                            var index = Items.IndexOf(sameItemInList);
                            Items[index] = newItem;
                        }
                        else
                        {
                            if (Context.OrderIdInOrderEquipmentMode != 0)
                            {
                                _installationManager.CreateOrderInstallation(Context.OrderIdInOrderEquipmentMode, newItem.InstallationId, false);
                            }
                            
                            // Outside tree mode every new item counts as same parent. In tree mode
                            // the root is compared as parent id 0; for example, a new child of
                            // group 5 while the root is shown only raises the total.
                            if (TreeViewMode && (ParentItemGroup?.Id ?? 0) != newItem.ParentId)
                            {
                                sameParent = false;
                            }
                            
                            if (sameParent)
                            {
                                Items.Insert(0, newItem);
                                // The item joins the shown list, so the displayed count grows
                                // along with it.
                                UpdateItemsCountWithIncrement(1);
                            }
                            else
                            {
                                // The item is not shown at this level, so only the total count in
                                // the info bar goes up.
                                UpdateTotalItemsCount(ListInfoBarViewModel.TotalItemsCount + 1);
                            }
                        }
                        
                        if (sameParent)
                        {
                            SelectedItem = newItem;
                        }
                    }
                });
            }

            return Task.FromResult(false);
        }

        #region URL Handling implementation

        /// <summary>
        /// Handles equipment links. The search bar is filled with the first non-empty value among
        /// ID, serial number and scanning value, and the matching search field is toggled, with
        /// IsSearchEnabled off while this is set. After a forced reload, no result shows a toast
        /// and exactly one result is handled as a tap. Other URL kinds return false.
        /// </summary>
        public override async Task<bool> ProcessUrl(UrlParseResult result)
        {
            if (result is UrlParseResultEquipment equipmentResult)
            {
                InitializeSearchBar();

                var searchBarVM = (InstallationListSearchBarViewModel)SearchBarVM;
                searchBarVM.IsSearchEnabled = false;

                if(!string.IsNullOrEmpty(equipmentResult.ID))
                {
                    searchBarVM.IdButton.IsToggled = true;
                    searchBarVM.SearchText = equipmentResult.ID;
                }
                else if(!string.IsNullOrEmpty(equipmentResult.SerialNumber))
                {
                    searchBarVM.SerialNoButton.IsToggled = true;
                    searchBarVM.SearchText = equipmentResult.SerialNumber;
                }
                else if(!string.IsNullOrEmpty(equipmentResult.ScanningValue))
                {
                    searchBarVM.AllButton.IsToggled = true;
                    searchBarVM.SearchText = equipmentResult.ScanningValue;
                }

                searchBarVM.IsSearchEnabled = true;

                await UpdateItemsAsync(true);

                if (Items.Count == 0)
                {
                    await Dialog.ShowToast(SharedStrings.SearchResult_NothingFound);
                }
                else if (Items.Count == 1)
                {
                    // A single hit is opened the same way as a tap, so pickers return it and other
                    // modes open its details.
                    var firstItem = Items.First();
                    await ProcessItemTappedAsync(firstItem);
                }

                return true;
            }

            return false;
        }

        #endregion URL Handling implementation
    }
}
