/*
 * Drives the order menu screen: it loads the menu entries for one order, maps each tapped entry or
 * context-menu entry to a screen, and keeps the floating finish, signature and summary buttons in
 * step with the order. OnInitializeAsync must run before anything else, because it is the only
 * place that sets IdOrdre from the navigation context; every later lookup, navigation and menu
 * request is keyed on that id. Database change collectors made in the constructor feed
 * ProcessDatabaseChanges, which recomputes button visibility. Results from the finish-order and
 * installation-list screens come back through the two ReactivateAsync overloads and can trigger
 * further navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.Contacts;
using NorbeVio.Content.Contacts.ContactList;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Content.DescriptionDetails;
using NorbeVio.Content.DescriptionList;
using NorbeVio.Content.Documents;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Events;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.MaterialList;
using NorbeVio.Content.MyTasks;
using NorbeVio.Content.OrderDetails.Base;
using NorbeVio.Content.OrderDetails.Order;
using NorbeVio.Content.OrderMessage;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Participants;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.Timer;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Helpers;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared;
using NorbeVio.Wizards.OrderWizard;
using Newtonsoft.Json;

namespace NorbeVio.Content.OrderMenu
{
    /// <summary>
    /// Screen view model for one order's menu. It also accepts results from the finish-order screen
    /// and the installation list screen, which it opens itself.
    /// </summary>
    public class OrderMenuViewModel :
        NavigationContentViewModel<OrderMenuViewModel.OrderMenuParams>, 
        IAcceptsResult<FinishOrderViewModel.ScreenResult>,
        IAcceptsResult<InstallationListViewModel.ScreenResult>
    {
        /// <summary>
        /// Marked JsonIgnore so that serializing the view model with Newtonsoft.Json skips the
        /// injected services.
        /// </summary>
        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        protected readonly ICustomerManager _customerManager;

        [JsonIgnore]
        private readonly IOrderWizardLauncher _orderWizardLauncher;

        /// <summary>
        /// Navigation parameter that carries the order id. OnInitializeAsync reads the id through
        /// Context.OrderId.
        /// </summary>
        public class OrderMenuParams
        {
            public OrderMenuParams(int orderId)
            {
                OrderId = orderId;
            }

            public int OrderId { get; set; }
        }

        /// <summary>
        /// Source of the menu entries, and of the background retrieval that fills the entry
        /// indicators; Dispose stops that retrieval.
        /// </summary>
        private readonly MenuController _menuController;
        /// <summary>
        /// Copied once from shared preferences in the constructor; when false,
        /// InvalidateMenuIndicators does nothing.
        /// </summary>
        private bool _showIndicators;
        private readonly ITakePictureService _takePictureService;
        private readonly IInstallationManager _installationManager;
        private readonly IFinishOrderManager _finishOrderManager;
        private readonly IChecklistManager _checklistManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IOrderMenuItemVisibilityProvider _menuItemVisibilityProvider;
        private readonly ICategoryManager _categoryManager;
        /// <summary>
        /// Filled in OnInitializeAsync and handed to the menu controller for indicator retrieval,
        /// so the list must be assigned before that call.
        /// </summary>
        private List<MenuItemViewModel> _items;
        private bool _isSignatureButtonVisible;
        private bool _isFinishButtonVisible;
        private bool _isOrderSummaryButtonVisible;
        /// <summary>
        /// Collects changes to the "Ordre" table from construction on. ProcessDatabaseChanges polls
        /// it together with the checklist collector.
        /// </summary>
        private readonly TableChangeCollector _orderChangesCollector;
        private readonly TableChangeCollector _checklistChangesCollector;

        public List<MenuItemViewModel> Items
        {
            get { return _items; }
            set { SetField(ref _items, value); }
        }
        /// <summary>
        /// Stays 0 until OnInitializeAsync copies Context.OrderId into it. Menu parameters or
        /// navigation data built earlier would carry order 0.
        /// </summary>
        public int IdOrdre { get; set; }

        public bool ShowIndicators
        {
            get => _showIndicators;
            set => SetField(ref _showIndicators, value);
        }

        /// <summary>
        /// Builds a new parameters object on every read, so it always uses the current IdOrdre. The
        /// false flag tells it apart from GetContextMenuParameters, which passes true for the
        /// context menu.
        /// </summary>
        private OrderMenuParameters MenuParams
        {
            get
            {
                return new OrderMenuParameters(MenuId.OrderMenuScreenContent, IdOrdre, false);
            }
        }

        private ICommand _menuClickedCommand;

        public ICommand MenuClickedCommand
        {
            get => _menuClickedCommand;
            set { _menuClickedCommand = value; OnPropertyChanged(nameof(MenuClickedCommand)); }
        }

        private ICommand _orderMenuClickedCommand;
        public ICommand OrderMenuClickedCommand
        {
            get => _orderMenuClickedCommand;
            set { _orderMenuClickedCommand = value; OnPropertyChanged(nameof(OrderMenuClickedCommand)); }
        }

        /// <summary>
        /// Created once in the constructor and bound to ExecuteMenuItemTappedCommand, which runs
        /// the navigation for each entry.
        /// </summary>
        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand { get; }

        public bool IsSignatureButtonVisible
        {
            get => _isSignatureButtonVisible;
            set => SetField(ref _isSignatureButtonVisible, value);
        }

        public bool IsFinishButtonVisible
        {
            get => _isFinishButtonVisible;
            set => SetField(ref _isFinishButtonVisible, value);
        }

        public bool IsOrderSummaryButtonVisible
        {
            get => _isOrderSummaryButtonVisible;
            set => SetField(ref _isOrderSummaryButtonVisible, value);
        }

        public ICommand OrderSummaryCommand { get; private set; }

        /// <summary>
        /// Read from settings once in the constructor. When true, the descriptions entry opens a
        /// single description detail screen for the order instead of a description list.
        /// </summary>
        public bool OneDescriptionMode { get; set; }

        /// <summary>
        /// Wires the navigation bar timer button to the timer menu command and reads the indicator
        /// preference and description mode. It also subscribes the two table collectors here, so
        /// changes made while the screen is still initializing are collected too.
        /// </summary>
        public OrderMenuViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            TimerMenuController timerMenuController,
            IOrderManager orderManager,
            ITakePictureService takePictureService,
            IInstallationManager installationManager,
            IFinishOrderManager finishOrderManager,
            IChecklistManager checklistManager,
            ISettingsManager settingsManager,
            ICustomerManager customerManager,
            IOrderMenuItemVisibilityProvider menuItemVisibilityProvider,
            ICategoryManager categoryManager,
            IOrderWizardLauncher orderWizardLauncher)
            : base(menuController)
        {
            _menuController = menuController;
            _orderManager = orderManager;
            _takePictureService = takePictureService;
            _installationManager = installationManager;
            _finishOrderManager = finishOrderManager;
            _checklistManager = checklistManager;
            _settingsManager = settingsManager;
            _menuItemVisibilityProvider = menuItemVisibilityProvider;
            _categoryManager = categoryManager;
            _customerManager = customerManager;
            _orderWizardLauncher = orderWizardLauncher;

            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

            ShowIndicators = sharedPreferences.ShowMenuIndicators;

            OneDescriptionMode = _settingsManager.GetSettings().EnBeskrivelse;

            MenuItemTappedCommand = new CustomCommand<MenuItemViewModel>(ExecuteMenuItemTappedCommand);

            OrderSummaryCommand = new CustomCommand(async () => await ShowOrderSummary());

            _orderChangesCollector = SubscribeTableChanges("Ordre");
            _checklistChangesCollector = SubscribeTableChanges("SluttReg");
        }

        /// <summary>
        /// Each StopWatchHelper Start/Stop pair times one step. The order of steps matters: IdOrdre
        /// is set before any lookup, and Items is set before InvalidateMenuIndicators passes it to
        /// the controller. After the menu is built, the method may show a sync toast and may jump
        /// straight to the checklist screen, as traced below.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;

            var swtotal = StopWatchHelper.Start();

            // Every later member reads IdOrdre, so this assignment has to stay ahead of all other
            // order lookups.
            IdOrdre = Context.OrderId;

            var sw1 = StopWatchHelper.Start();
            NavigationBarVM.Title = _orderManager.GetFormattedOrderId(IdOrdre);
            StopWatchHelper.Stop(sw1);

            var sw2 = StopWatchHelper.Start();
            var itemViewModels = _menuController.GetMenuItems(MenuParams, false);
            StopWatchHelper.Stop(sw2);

            var sw3 = StopWatchHelper.Start();
            Items = new List<MenuItemViewModel>(itemViewModels);
            StopWatchHelper.Stop(sw3);

            var sw4 = StopWatchHelper.Start();
            InvalidateMenuIndicators();
            StopWatchHelper.Stop(sw4);

            var sw5 = StopWatchHelper.Start();
            InvalidatePageMenu();
            StopWatchHelper.Stop(sw5);

            var sw6 = StopWatchHelper.Start();
            var orderModel = _orderManager.GetOrderModel(IdOrdre);
            StopWatchHelper.Stop(sw6);
            // Captured once here for the checklist check below. The floating buttons reload the
            // order by themselves.
            var orderIsNotFree = !orderModel.IsFree;
            var sw7 = StopWatchHelper.Start();
            UpdateFloatingButtonsVisibility();
            StopWatchHelper.Stop(sw7);

            var sw8 = StopWatchHelper.Start();
            // A negative id marks an order that has no server id yet. The toast shows only when
            // that order's category has events. The NoEventsAndRegStates test comes first, so
            // GetCategory is skipped for that category because of short-circuit evaluation.
            if (orderModel.Id < 0 && orderModel.OrderCategory != OrderCategory.NoEventsAndRegStates &&
                _categoryManager.GetCategory(orderModel.OrderCategory).HasEvents)
            {
                await Dialog.ShowToast(SharedStrings.OrderMenu_EventSyncNewOrderFailed);
            }
            StopWatchHelper.Stop(sw8);

            var sw9 = StopWatchHelper.Start();
            // Opens the checklist list on its own, with the third argument true rather than the
            // false used by the menu tap. All three conditions must hold: the order has unfinished
            // mandatory points, the checklist entry is not hidden for this order, and the order is
            // not free. If any one fails, the menu stays on screen.
            if (_checklistManager.OrderHasUnfinishedMandatoryPoints(IdOrdre) &&
                !_menuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuCheckLists, orderModel) && orderIsNotFree)
            {
                await Navigation.NavigateToAsync<ChecklistListViewModel, ChecklistListViewModel.NavigationData>(
                    new ChecklistListViewModel.NavigationData(IdOrdre, ChecklistSourceType.Standard, true));
            }
            StopWatchHelper.Stop(sw9);

            StopWatchHelper.Stop(swtotal);
         }

        /// <summary>
        /// Runs when the user returns to this screen from another one. It restarts indicator
        /// retrieval so the counts match any work done elsewhere.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            InvalidateMenuIndicators();
        }

        /// <summary>
        /// Ignores the changes argument and asks its own two collectors instead. Button visibility
        /// is recomputed only if either the order table or the checklist table changed, so
        /// unrelated table updates cost nothing.
        /// </summary>
        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var orderHasChanges = _orderChangesCollector.GetChanges().Any();
            var checklistsHasChanges = _checklistChangesCollector.GetChanges().Any();

            if (orderHasChanges || checklistsHasChanges)
            {
                UpdateFloatingButtonsVisibility();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloads the order on every call, so the buttons match the current database state. Each
        /// SetVisibility call gets two actions: one that computes the button's state and one that
        /// hides it. FloatingButtonsVisibilityHelper decides which of the two runs.
        /// </summary>
        private void UpdateFloatingButtonsVisibility()
        {
            var visibilityHelper = new FloatingButtonsVisibilityHelper();
            var orderModel = _orderManager.GetOrderModel(IdOrdre);

            // The property pattern also fails for a null order, so a missing order hides the
            // finish button instead of throwing.
            visibilityHelper.SetVisibility(
                () => IsFinishButtonVisible = orderModel is { IsFinished: false } && _orderManager.OrderCanBeFinishedOrUnfinished(orderModel),
                () => IsFinishButtonVisible = false
                );

            // Signature requires all of these: the order exists and is not free, it has no
            // checklist lock, and the current user is the main participant.
            visibilityHelper.SetVisibility(
                () => IsSignatureButtonVisible =
                      orderModel is { IsFree: false } && !_orderManager.OrderHasChecklistLock(IdOrdre) &&
                      orderModel.IsMainParticipant,
                () => IsSignatureButtonVisible = false);

            visibilityHelper.SetVisibility(
                () => IsOrderSummaryButtonVisible = true,
                () => IsOrderSummaryButtonVisible = false);
        }

        /// <summary>
        /// Starts background retrieval of indicator data for the current Items, but only when
        /// indicators are turned on in preferences. Without indicators no background work begins.
        /// </summary>
        private void InvalidateMenuIndicators()
        {
            if (ShowIndicators)
            {
                _menuController.StartRetrievingAdditionalInfo(Items, MenuParams);
            }
        }

        /// <summary>
        /// The order menu always shows the page menu button, whatever the order's state.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// Stops the controller's background retrieval so it does not keep working for a screen
        /// that has been torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            _menuController.StopBackgroundRetrieving();
        }

        /// <summary>
        /// Same order id as MenuParams, but with the context-menu screen id and a true flag.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            return new OrderMenuParameters(MenuId.OrderMenuScreenMenu, IdOrdre, true);
        }

        /// <summary>
        /// Handles the context-menu entries this screen knows about and passes every other entry to
        /// the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.OrderContextTakePicture:
                    var pictureData = await _takePictureService.TakePhoto();

                    // A null result means no photo came back, so nothing is opened.
                    if (pictureData == null)
                    {
                        return;
                    }
                    else
                    {
                        var documentDetailsParameters =
                            SingleDocumentDetailsParameters.CreateParameters(
                                IdOrdre, DocumentType.Picture,
                                pictureData.Image);

                        await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(documentDetailsParameters);
                    }
                    break;
                case MenuItemModelId.OrderContextAddQuote:
                    // Uses the customer and installation of the current order as presets for the
                    // new-quote wizard. An InstallationID of 0 becomes null, so the wizard gets no
                    // preset installation; for example, InstallationID 0 gives null and 57 gives
                    // 57.
                    var orderModel = _orderManager.GetOrderModel(base.Context.OrderId);
                    await _orderWizardLauncher.RunWizardNewQuoteFlow(
                        new OrderWizardLauncherParameters()
                        {
                            PredefinedCustomerId = orderModel.CustomerId,
                            PredefinedInstallationId = orderModel.InstallationID == 0 ? null : orderModel.InstallationID
                        },this);
                    break;
                case MenuItemModelId.OrderContextReport:
                {
                    await ShowOrderSummary();
                    break;
                }
                case MenuItemModelId.OrderContextFinish:
                    await FinishOrder();
                    break;
                // Reverts the order to active only if the user answers Yes. Answering No leaves
                // the order unchanged.
                case MenuItemModelId.OrderContextUnfinish:
                    if (await Dialog.ShowMessage(SharedStrings.FinishOrder_SetOrderActive, null, SharedStrings.Yes,
                            SharedStrings.No))
                    {
                        _finishOrderManager.UnfinishOrder(IdOrdre);
                    }
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// Shared by the summary button and the report context entry. It opens the report with no
        /// finish installation date and with order sending turned off.
        /// </summary>
        private async Task ShowOrderSummary()
        {
            await Navigation.NavigateToAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(
                new OrderSummaryReportViewModel.NavigationData(IdOrdre, finishInstallationDate:null, disableOrderSending:true));
        }

        /// <summary>
        /// Result from the finish-order screen. When the order's state changed, this menu leaves as
        /// well. A null result fails the pattern and the screen stays.
        /// </summary>
        public async Task ReactivateAsync(FinishOrderViewModel.ScreenResult result)
        {
            if (result is { IsOrderStateChanged: true })
            {
                await Navigation.NavigateBackAsync();
            }
        }

        /// <summary>
        /// Result from the installation list. A chosen non-zero installation id opens that
        /// installation's service tasks for this order; a null result or id 0 does nothing.
        /// </summary>
        public async Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
        {
            if (result is { InstallationId: not 0 })
            {
                await Navigation.NavigateToAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>(new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks()
                {
                    OrderId = IdOrdre, 
                    InstallationId = result.InstallationId
                });
            }
        }

        /// <summary>
        /// Built lazily on first read, then the same instance is reused.
        /// </summary>
        private ICommand _signOrderCommand;

        public ICommand SignOrderCommand =>
            _signOrderCommand ?? (_signOrderCommand = new CustomCommand(async () => await SignOrder()));

        private ICommand _finishOrderCommand;

        public ICommand FinishOrderCommand =>
            _finishOrderCommand ?? (_finishOrderCommand = new CustomCommand(async () => await FinishOrder()));

        /// <summary>
        /// Loads the order once per tap and maps the entry's MenuId to a target screen. An id with
        /// no case does nothing.
        /// </summary>
        private async Task ExecuteMenuItemTappedCommand(MenuItemViewModel model)
        {
            var order = _orderManager.GetOrderModel(IdOrdre);
            switch (model.MenuId)
            {
                case MenuItemModelId.OrderMenuEquipment:

                    // Without the AutoSyncInnstillinger flag and with exactly one piece of
                    // equipment, the tap goes straight to that installation's details. For
                    // example, one item with the flag unset opens the details; two items, or the
                    // flag set, opens the list for the order's customer.
                    if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.Flag256) && _installationManager.GetEquipmentCountForOrder(IdOrdre) == 1)
                    {
                        // The single installation may not exist locally. The user then gets a
                        // message, and break skips the navigation.
                        if (_installationManager.GetInstallationById(order.InstallationID) is null)
                        {
                            await Dialog.ShowMessage(SharedStrings.MenuItem_OrderMenu_Equipment_NotAvailable);
                            break;
                        }
                        await Navigation.NavigateToAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(new InstallationDetailsViewModel.NavigationData(order.InstallationID, IdOrdre));
                    }
                    else
                    {
                        await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(InstallationListViewModel.NavigationData.OrderInstallations(IdOrdre, order.CustomerId));
                    }
                    break;
                case MenuItemModelId.OrderMenuServiceTasks:
                    // With two or more pieces of equipment the user picks one from the list, and
                    // the choice returns through ReactivateAsync. With 0 or 1 the service tasks
                    // open directly for the order's own InstallationID.
                    if (_installationManager.GetEquipmentCountForOrder(IdOrdre) > 1)
                    {
                        await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(InstallationListViewModel.NavigationData.ServiceTasksInstallations(IdOrdre));
                    }
                    else
                    {
                        await Navigation.NavigateToAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>(new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks()
                        {
                            OrderId = IdOrdre, InstallationId = order.InstallationID
                        });
                    }
                    break;
                case MenuItemModelId.OrderMenuDescriptions:
                    if (OneDescriptionMode)
                    {
                        await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(
                            DescriptionDetailsParams.CreateByOrder(IdOrdre));
                    }
                    else
                    {
                        await Navigation.NavigateToAsync<DescriptionListViewModel, DescriptionListViewModel.NavigationData>(
                            new DescriptionListViewModel.NavigationData() {OrderId = IdOrdre});
                    }
                    break;
                case MenuItemModelId.OrderMenuHoursAndCosts:
                    await Navigation.NavigateToAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                        new HoursAndCostsListViewModel.NavigationData(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuMaterial:
                    await Navigation.NavigateToAsync<MaterialListViewModel, MaterialListViewModel.NavigationData>(
                        new MaterialListViewModel.NavigationData(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuPurchaseOrders:
                    await Navigation.NavigateToAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(PurchaseOrderListViewModel.NavigationData.FromOrder(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuCheckLists:
                    // False here, unlike the automatic opening in OnInitializeAsync, which passes
                    // true.
                    await Navigation.NavigateToAsync<ChecklistListViewModel, ChecklistListViewModel.NavigationData>(new ChecklistListViewModel.NavigationData(IdOrdre, ChecklistSourceType.Standard, false));
                    break;
                case MenuItemModelId.OrderMenuDocuments:
                    await Navigation.NavigateToAsync<DocumentsListViewModelOrder, DocumentsListViewModel.NavigationData>(new DocumentsListViewModel.NavigationData(
                        IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuMessages:
                    await Navigation.NavigateToAsync<OrderMessageViewModel, OrderMessageViewModel.NavigationData>(
                        new OrderMessageViewModel.NavigationData(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuParticipants:
                    await Navigation.NavigateToAsync<ParticipantsOrderMenuViewModel, ParticipantsOrderMenuViewModel.NavigationData>(
                        new ParticipantsOrderMenuViewModel.NavigationData(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuGeneral:
                    await Navigation.NavigateToAsync<OrderGeneralViewModel, GeneralViewModelBase.NavigationData>(new GeneralViewModelBase.NavigationData(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuWorkLocation:
                    await Navigation.NavigateToAsync<OrderWorkLocationViewModel, OrderWorkLocationViewModel.NavigationData>(
                        OrderWorkLocationViewModel.NavigationData.FromOrder(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuDefectDescription:
                    await Navigation.NavigateToAsync<OrderMenuDefectDescriptionViewModel, DefectDescriptionViewModelBase.NavigationData>(DefectDescriptionViewModelBase.NavigationData.CreateOrderContext(IdOrdre));
                    break;
                case MenuItemModelId.DefectInfo:
                    // Opens the defect information of this order as read-only.
                    await Navigation.NavigateToAsync<OrderDefectInfoViewModel, DefectInfoViewModelBase.NavigationData>(
                        new DefectInfoViewModelBase.NavigationData()
                        {
                            OrderId = IdOrdre,
                            IsReadOnly = true
                        });
                    break;
                case MenuItemModelId.OrderMenuContacts:
                    await Navigation.NavigateToAsync<ContactListViewModel, ContactListViewModelBase.NavigationData>(
                        ContactListViewModelBase.NavigationData.FromOrder(IdOrdre));
                    break;
                case MenuItemModelId.OrderMenuMyTasks:
                    await Navigation.NavigateToAsync<MyTasksListViewModel, MyTasksListViewModel.NavigationData>(
                        new MyTasksListViewModel.NavigationData()
                        {
                            IsOrderMode = true,
                            OrderId = IdOrdre
                        });
                    break;
                // Merges the order's contacts with those of a customer from KundeTable, removes
                // duplicates, then reverses the list for the customer screen.
                case MenuItemModelId.OrderMenuCustomer:
                    {
                        var contact = _orderManager.GetOrderContacts(IdOrdre);
                        var customer = _customerManager.GetCustomer(order.CustomerId, 0, IdOrdre, 0);
                        if (customer.Origin == CustomerOrigin.KundeTable)
                        {
                            if (customer.Contacts.Any())
                            {
                                foreach (var customerContact in customer.Contacts)
                                {
                                    contact.Add(customerContact);
                                }

                                // Groups by the anonymous type, which compares Name, Telephone,
                                // Mobile and Email by value, and keeps the first of each group.
                                // Order contacts were added first, so they win. For example, [A]
                                // plus customer [A2, B], where A2 matches A on all four fields,
                                // gives [A, B].
                                contact = contact.GroupBy(element => new { element.Name, element.Telephone, element.Mobile, element.Email }).Select(g => g.First()).ToList();
                            }
                        }

                        // Reverses the list in place, so the example above reaches the screen as
                        // [B, A].
                        contact.Reverse();
                        await Navigation.NavigateToAsync<CustomerMainViewModel, CustomerMainViewModel.NavigationData>(
                            new CustomerMainViewModel.NavigationData()
                            {
                                Contacts = contact,
                                Customer = customer,
                                Order = order,
                                Mode = CustomerScreenMode.ViewOnly
                            });
                        break;
                    }
                case MenuItemModelId.OrderMenuCustomer2:
                    await OpenCustomerInfoScreen();
                    break;
                case MenuItemModelId.OrderMenuEvents:
                    await Navigation.NavigateToAsync<EventsListViewModel, EventsListViewModel.NavigationData>(new EventsListViewModel.NavigationData() { OrderId = IdOrdre });
                    break;
            }
        }

        /// <summary>
        /// Same flow for the second customer of the order, but the customer contacts are appended
        /// as they are, with no grouping step. The screen opens in EditableCustomer2 mode instead
        /// of view-only.
        /// </summary>
        private async Task OpenCustomerInfoScreen()
        {
            var contact = _orderManager.GetOrderContacts(IdOrdre);
            var order = _orderManager.GetOrderModel(IdOrdre);
            var customer = _customerManager.GetCustomer2(order.Customer2Id, IdOrdre);
            if (customer.Origin == CustomerOrigin.KundeTable)
            {
                if (customer.Contacts.Any())
                {
                    foreach (var customerContact in customer.Contacts)
                    {
                        contact.Add(customerContact);
                    }
                }
            }
            contact.Reverse();

            await Navigation.NavigateToAsync<CustomerMainViewModel, CustomerMainViewModel.NavigationData>(
                new CustomerMainViewModel.NavigationData()
                {
                    Contacts = contact,
                    Customer = customer,
                    Order = order,
                    Mode = CustomerScreenMode.EditableCustomer2
                });
        }

        /// <summary>
        /// Builds the signature popup from the signature menu entries of this order. A set
        /// signature date counts as signed, and a non-zero no-signature reason sets
        /// HasNoSignatureReason. The entry count sizes the popup through PopupStyles.Menu.
        /// </summary>
        private async Task SignOrder()
        {
            var order = _orderManager.GetOrder(IdOrdre);
            bool isUserSigned = (order.SignatureDateUser != null);
            bool isCustomerSigned = (order.SignatureDateCustomer != null);
            bool noSignatureReason = order.KundeSignaturNoneReason != 0;
            var items = MenuController.GetMenuItems(
                new SignatureMenuParameters(MenuId.SignatureMenu, IdOrdre, false), false);
            int itemsCount = items.Length;

            var parameters = new SignaturePopupParameters(items,
                SignatureLauncher.OnSignatureSelected, IdOrdre)
            {
                IsSignedByUser = isUserSigned,
                IsSignedByCustomer = isCustomerSigned,
                HasNoSignatureReason = noSignatureReason,
            };
            await Dialog.ShowPopupAsync<SignaturePopupViewModel, SignaturePopupParameters>(parameters, PopupStyles.Menu(itemsCount));
        }

        /// <summary>
        /// Used by the finish button and the finish context entry. The outcome comes back through
        /// ReactivateAsync(FinishOrderViewModel.ScreenResult).
        /// </summary>
        private async Task FinishOrder()
        {
            await Navigation.NavigateToAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(IdOrdre));
        }
    }
}
