/*
 * Drives the app's main menu. It builds the list of top-level menu items from the menu controller,
 * sends each tapped item to its screen, and starts a full sync or the logout flow. When indicators
 * are enabled, the controller fetches extra item data in the background while the menu is shown.
 * That fetching stops when the menu is hidden or the view model unsubscribes. Messenger
 * subscriptions set up in the constructor rebuild the menu after a sync, a menu-item change, a
 * language change, a purchase-order count change or an app-lock change, and OnUnsubscribe removes
 * each of them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Messages;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.AbsenceList;
using NorbeVio.Content.About;
using NorbeVio.Content.Customers.CustomerList;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Documents;
using NorbeVio.Content.DeliveryNote;
using NorbeVio.Content.Events;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.MyTasks;
using NorbeVio.Content.NotImplemented;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.QuickList;
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.ReleaseNotes;
using NorbeVio.Content.Sync;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SettingsConnections;
using NorbeVio.Content.SettingsOrder;
using NorbeVio.Content.SettingsPicture;
using NorbeVio.Content.SettingsStoreAndOrdering;
using NorbeVio.Content.SignLaterItems;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.StockTaking;
using NorbeVio.Content.StoreItemList;
using NorbeVio.Content.TravelLog.Credentials;
using NorbeVio.Content.Timer;
using NorbeVio.Content.TravelLog;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;

using MenuItemsChangedMessage = NorbeVio.Core.Messaging.MenuItemsChangedMessage;

namespace NorbeVio.Content.MainMenu
{
    /// <summary>
    /// View model behind the main menu: holds the visible item list, reacts to app-wide messages,
    /// and turns taps into navigation calls.
    /// </summary>
    public class MainMenuViewModel : ContentViewModel
    {
        /// <summary>
        /// Services are wrapped in Lazy, so each is created only on the first access to its Value,
        /// not when this view model is constructed.
        /// </summary>
        private readonly Lazy<ISharedPreferences> _sharedPreferences;
        private readonly Lazy<MenuController> _menuController;
        private readonly Lazy<ITravelLogManager> _travelLogManager;
        private readonly Lazy<ITimerManager> _timerManager;
        private readonly Lazy<ISettingsManager> _settingsManager;
        private readonly Lazy<IGrossistFtpManager> _grossistFtpManager;
        /// <summary>
        /// Replaced with a new collection on every LoadMenu rather than edited in place, so
        /// bindings see a property change instead of item changes.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> _items;
        /// <summary>
        /// Copied from shared preferences at each LoadMenu; it decides whether background indicator
        /// fetching is started at all.
        /// </summary>
        private bool _showIndicators;
        public MainMenuViewModel(Lazy<ISharedPreferences> sharedPreferences, Lazy<MenuController> menuController, Lazy<ITravelLogManager> travelLogManager, 
            Lazy<ISettingsManager> settingsManager, Lazy<ITimerManager> timerManager, Lazy<IGrossistFtpManager> grossistFtpManager)
        {
            _sharedPreferences = sharedPreferences;
            _menuController = menuController;
            _travelLogManager = travelLogManager;
            _settingsManager = settingsManager;
            _timerManager = timerManager;
            _grossistFtpManager = grossistFtpManager;
            // Each tap is routed through HandleMenuItemClick with the tapped item's view model as
            // the argument.
            MenuItemTappedCommand = new CustomCommand<MenuItemViewModel>(HandleMenuItemClick);
            // The manual sync button passes an empty sync parameter; the logout path passes
            // "LogOut" through the same method.
            LocalSyncCommand = new CustomCommand(async () => await StartFullSync(""));
            LocalLogOutCommand = new CustomCommand(HandleLogOutCommand);

            // Every subscription here has a matching Unsubscribe in OnUnsubscribe; a new
            // subscription needs a matching entry there too.
            Messenger.Subscribe<SyncFinishedMessage>(this, OnSyncFinishedMessageReceived);
            Messenger.Subscribe<MenuItemsChangedMessage>(this, OnMenuItemsChangedMessageReceived);
            Messenger.Subscribe<LanguageChangedMessage>(this, OnLanguageChangedMessageReceived);
            Messenger.Subscribe<PurchaseOrderListViewModel.ItemsCountChangedMessage>(this, OnPurchaseOrderListMessageReceived);
            // A change in app-lock state rebuilds the menu as a settings change, using an inline
            // handler instead of a named method.
            Messenger.Subscribe<AppLockStateChangedMessage>(this, (sender, message) => LoadMenu(true));
        }

        /// <summary>
        /// Only LoadMenu assigns this; SetField raises the change notification so the bound list
        /// picks up the new collection.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> Items 
        { 
            get => _items;
            private set => SetField(ref _items, value);
        }

        /// <summary>
        /// Public setter, but LoadMenu overwrites the value from preferences on each reload.
        /// </summary>
        public bool ShowIndicators
        {
            get => _showIndicators;
            set => SetField(ref _showIndicators, value);
        }

        /// <summary>
        /// Computed on every read and not raised automatically; PresentedChanged raises it each
        /// time the menu is shown. DateTime.MinValue means no sync has been recorded, and it then
        /// yields TimeSpan.MaxValue. Example: last sync at 10:00 read at 10:30 gives 30 minutes.
        /// </summary>
        public TimeSpan LastSynchronizationTimeSpan
        {
            get =>
                _sharedPreferences.Value.LastSynchronization > DateTime.MinValue ?
                DateTime.Now - _sharedPreferences.Value.LastSynchronization :
                TimeSpan.MaxValue;
        }

        /// <summary>
        /// Read fresh from the settings manager on each get; the message handlers raise its change
        /// after a sync, a menu change or a language change.
        /// </summary>
        public MultideviceEnum MultiDevice
        {
            get => _settingsManager.Value.GetSettings().Multidevice;
        }

        /// <summary>
        /// Read straight from shared preferences; raised by the same message handlers as
        /// MultiDevice.
        /// </summary>
        public bool IsForcefullyLoggedOut
        {
            get => _sharedPreferences.Value.IsForcefullyLoggedOut;
        }

        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand { get; }
        public ICommand LocalSyncCommand { get; }
        public ICommand LocalLogOutCommand { get; }

        /// <summary>
        /// LoadMenu runs synchronously here, so an already completed task is returned.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            LoadMenu();

            return Task.FromResult(false);
        }

        /// <summary>
        /// Background indicator retrieval is stopped before the message subscriptions are removed,
        /// and it stops even if the menu is still presented.
        /// </summary>
        protected override void OnUnsubscribe()
        {
            base.OnUnsubscribe();
            
            _menuController.Value.StopBackgroundRetrieving();

            Messenger.Unsubscribe<SyncFinishedMessage>(this);
            Messenger.Unsubscribe<MenuItemsChangedMessage>(this);
            Messenger.Unsubscribe<LanguageChangedMessage>(this);
            Messenger.Unsubscribe<PurchaseOrderListViewModel.ItemsCountChangedMessage>(this);
            Messenger.Unsubscribe<AppLockStateChangedMessage>(this);
        }

        /// <summary>
        /// Does nothing when indicators are off. Otherwise it hands the current Items to the
        /// controller under the main-menu id so it can fetch extra data for them in the background.
        /// </summary>
        private void InvalidateMenuIndicators()
        {
            if (ShowIndicators)
            {
                _menuController.Value.StartRetrievingAdditionalInfo(Items, new MenuParameters(MenuId.MainMenu));
            }
        }

        /// <summary>
        /// Maps the tapped item's MenuId to a destination. Most cases use NavigateToRootAsync,
        /// which starts a new root screen. The material add-to-order case and the travel-log
        /// credentials case hide the menu and push a screen with NavigateToAsync instead. Ids with
        /// no case land on the not-implemented screen, which receives the tapped model.
        /// </summary>
        private async Task HandleMenuItemClick(MenuItemViewModel model)
        {
            switch (model.MenuId)
            {
                case MenuItemModelId.CreateNewQuote:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.Quote});
                    break;
                case MenuItemModelId.CreateNewOrder:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.Order });
                    break;
                case MenuItemModelId.CreateNewPraoFollowUp:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.Quote});
                    break;
                case MenuItemModelId.CreateNewInvoiceProperty:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.InvoiceProperty });
                    break;
                case MenuItemModelId.CreateNewQuickInvoiceCompany:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.QuickCompanyInvoice });
                    break;
                case MenuItemModelId.CreateNewQuickInvoiceProperty:
                    await Navigation.NavigateToRootAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(
                        new SingleDocumentDetailsParameters { DocumentType = DocumentType.QuickPropertyInvoice });
                    break;
                // Opens the task list outside order mode.
                case MenuItemModelId.MyTasks:
                    await Navigation.NavigateToRootAsync<MyTasksListViewModel, MyTasksListViewModel.NavigationData>(new MyTasksListViewModel.NavigationData { IsOrderMode = false });
                    break;
                case MenuItemModelId.HoursAndCosts:
                    await Navigation.NavigateToRootAsync<HoursSummaryReportViewModel, HoursSummaryReportViewModel.NavigationData>(
                        new HoursSummaryReportViewModel.NavigationData(0));
                    break;
                case MenuItemModelId.HcAddToOrder:
                    await Navigation.NavigateToRootAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                        new HoursAndCostDetailsParams(ViewMode.Add));
                    break;
                case MenuItemModelId.HcAddToOrderMultiple:
                    await Navigation.NavigateToRootAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                        new HoursAndCostDetailsParams(ViewMode.AddWithMultipleEmployee));
                    break;
                // Opened with no navigation data; the rush-orders case below reuses the same list
                // with NavigationData(true).
                case MenuItemModelId.Orders:
                    await Navigation.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>();
                    break;
                case MenuItemModelId.Absence:
                    await Navigation.NavigateToRootAsync<AbsenceListViewModel, NullContext>();
                    break;
                case MenuItemModelId.Events:
                    await Navigation.NavigateToRootAsync<EventsListViewModel, EventsListViewModel.NavigationData>(new EventsListViewModel.NavigationData());
                    break;
                case MenuItemModelId.Equipment:
                    await Navigation.NavigateToRootAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(
                        new InstallationListViewModel.NavigationData());
                    break;
                case MenuItemModelId.MatAddToOrder:
                    // This destination is pushed rather than made root, so the menu is hidden
                    // first by hand.
                    Navigation.Model.IsMainMenuVisible = false;
                    await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                        MaterialSearchViewModel.NavigationData.AddFromMenu());
                    break;
                // Same material search screen as above, opened as root in find mode instead of add
                // mode.
                case MenuItemModelId.MatFindArticle:
                    await Navigation.NavigateToRootAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                        MaterialSearchViewModel.NavigationData.Find());
                    break;
                case MenuItemModelId.MatPurchaseOrders:
                    await Navigation.NavigateToRootAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(
                        new PurchaseOrderListViewModel.NavigationData());
                    break;
                // Receipts reuse the purchase-order list screen with a receipts-specific
                // navigation data.
                case MenuItemModelId.MatReceipts:
                    await Navigation.NavigateToRootAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(
                        PurchaseOrderListViewModel.NavigationData.Receipts());
                    break;
                case MenuItemModelId.MatStockControl:
                    await Navigation.NavigateToRootAsync<StoreItemListViewModel, NullContext>(NullContext.Value);
                    break;
                case MenuItemModelId.MatStocktaking:
                    await Navigation.NavigateToRootAsync<StockTakingListViewModel, NullContext>(NullContext.Value);
                    break;
                case MenuItemModelId.SettingsConnections:
                    await Navigation.NavigateToRootAsync<SettingsConnectionsViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsEmail:
                    await Navigation.NavigateToRootAsync<Content.SettingsEmail.SettingsEmailViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsOrder:
                    await Navigation.NavigateToRootAsync<SettingsOrderViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsEditQuicklists:
                    await Navigation.NavigateToRootAsync<QuickListListViewModel, QuickListListViewModel.NavigationData>(new QuickListListViewModel.NavigationData());
                    break;
                case MenuItemModelId.SettingsLanguage:
                    await Navigation.NavigateToRootAsync<Content.SettingsLanguage.SettingsLanguageViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsStoreAndOrdering:
                    await Navigation.NavigateToRootAsync<SettingsStoreAndOrderingViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsSystemTools:
                    await Navigation.NavigateToRootAsync<Content.SettingsSystemTools.SettingsSystemToolsViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsOptions:
                    await Navigation.NavigateToRootAsync<Content.SettingsOptions.SettingsOptionsViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsAboutHandyman:
                    await Navigation.NavigateToRootAsync<AboutViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsReleaseNotes:
                    await Navigation.NavigateToRootAsync<ReleaseNotesViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsPicture:
                    await Navigation.NavigateToRootAsync<SettingsPictureViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsBasicData:
                    await Navigation.NavigateToRootAsync<Content.SettingsBasicData.SettingsBasicDataViewModel, NullContext>();
                    break;
                case MenuItemModelId.UnsignedItems:
                    await Navigation.NavigateToRootAsync<SignLaterListViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsNotifications:
                    await Navigation.NavigateToRootAsync<Content.SettingsNotification.SettingsNotificationViewModel, NullContext>();
                    break;
                case MenuItemModelId.SettingsMenu:
                    await Navigation.NavigateToRootAsync<Content.SettingsMenu.SettingsMenuViewModel, NullContext>();
                    break;
                case MenuItemModelId.Customers:
                    await Navigation.NavigateToRootAsync<Content.Customers.CustomerList.CustomerListViewModel, NullContext>();
                    break;
                case MenuItemModelId.RushOrders:
                    await Navigation.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
                        new OrderListViewModel.NavigationData(true));
                    break;
                // Opens the personal documents list, filtered to the user's own documents.
                case MenuItemModelId.DocDepartmentDocuments:
                    await Navigation.NavigateToRootAsync<DocumentsListViewModelPersonal, DocumentsListViewModel.NavigationData>(
                        new DocumentsListViewModel.NavigationData(DocumentUsageFilter.MyDocuments));
                    break;
                // Travel log opens directly only when credentials are stored. Otherwise the menu
                // is hidden and the credentials screen is pushed, set up to lead into the travel
                // log as root.
                case MenuItemModelId.TravelLog:
                    if (_travelLogManager.Value.HasTravelLogCredentials())
                    {
                        await Navigation.NavigateToRootAsync<TravelLogMainViewModel, TravelLogMainViewModel.NavigationData>(
                            new TravelLogMainViewModel.NavigationData());
                    }
                    else
                    {
                        Navigation.Model.IsMainMenuVisible = false;
                        await Navigation.NavigateToAsync<TravelLogCredentialsViewModel, TravelLogCredentialsViewModel.NavigationData>(
                            TravelLogCredentialsViewModel.NavigationData.ForTravelLogAsRoot());
                    }
                    break;
                case MenuItemModelId.Quotes:
                    await Navigation.NavigateToRootAsync<QuoteListViewModel, QuoteListViewModel.NavigationData>(new QuoteListViewModel.NavigationData());
                    break;
                // With more than one supplier, the user picks one from a list. With exactly one,
                // its delivery-note list opens directly. With none, FirstOrDefault gives null and
                // the tap does nothing.
                case MenuItemModelId.MatGetDeliveryNote:
                    if(_grossistFtpManager.Value.HasMoreThanOneSupplierForCommunication())
                    {
                        await Navigation.NavigateToRootAsync<DeliveryNoteSuppliersListViewModel, NullContext>();
                    }
                    else
                    {
                        SupplierItemModel supplier = _grossistFtpManager.Value.GetSuppliersForCommunication().FirstOrDefault();
                        if (supplier != null)
                        {
                            await Navigation.NavigateToRootAsync<DeliveryNoteListViewModel, DeliveryNoteListViewModel.NavigationData>(new DeliveryNoteListViewModel.NavigationData(supplier));
                        }
                    }
                    break;
                // Three outcomes. If continuous timers are in use and the day is started, the
                // timers screen opens. If they are in use but the day is not started, the
                // day-not-started screen opens. Otherwise, the simple timers screen opens without
                // an order.
                case MenuItemModelId.Timers:
                    if (_settingsManager.Value.GetSettings().TmsAndContinuousTimersInUse)
                    {
                        if (_timerManager.Value.IsDayStarted())
                        {
                            await Navigation.NavigateToRootAsync<TimersViewModel, TimersViewModel.NavigationData>(
                                new TimersViewModel.NavigationData(false));

                        }
                        else
                        {
                            await Navigation.NavigateToRootAsync<DayNotStartedViewModel, NullContext>();
                        }
                    }
                    else
                    {
                        await Navigation.NavigateToRootAsync<SimpleTimersViewModel, SimpleTimersViewModel.NavigationData>(
                                SimpleTimersViewModel.NavigationData.WithoutOrder());
                    }
                    break;
                default:
                    await Navigation.NavigateToRootAsync<NotImplementedViewModel, MenuItemViewModel>(model);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the menu from the controller and then restarts indicators for the new items. It
        /// is called from initialization with isSettingsChange false and from most message handlers
        /// with true. The flag is passed straight to GetMenuItems, whose handling of it lives in
        /// the controller.
        /// </summary>
        private void LoadMenu(bool isSettingsChange = false)
        {
            // Read before the items are built so that InvalidateMenuIndicators at the end sees the
            // current preference.
            ShowIndicators = _sharedPreferences.Value.ShowMenuIndicators;

            MenuParameters menuParameters = new MenuParameters(MenuId.MainMenu);
            MenuItemViewModel[] menuItems = _menuController.Value.GetMenuItems(menuParameters, isSettingsChange);

            // Sub-items are left out; only entries whose IsSubitem is false appear in the main
            // list.
            Items = new ObservableCollection<MenuItemViewModel>(menuItems.Where(vm => !vm.IsSubitem));
            
            InvalidateMenuIndicators();
        }

        /// <summary>
        /// Raised each time the menu becomes visible, before indicators are refreshed.
        /// </summary>
        public event EventHandler MainMenuPresented;
        /// <summary>
        /// Called by the view when the menu opens or closes. Opening raises MainMenuPresented,
        /// restarts indicator fetching and refreshes the time since the last sync. Closing stops
        /// background fetching, so data is only retrieved while the menu is visible.
        /// </summary>
        public void PresentedChanged(bool isPresented)
        {
            if (isPresented)
            {
                MainMenuPresented?.Invoke(this, EventArgs.Empty);
                InvalidateMenuIndicators();
                OnPropertyChanged(nameof(LastSynchronizationTimeSpan));
            }
            else
            {
                _menuController.Value.StopBackgroundRetrieving();
            }
        }

        /// <summary>
        /// Starts a full sync by making the sync screen root, passing along the sync parameter.
        /// When the preferences ask for confirmation, the dialog result decides; a refusal leaves
        /// the user on the current screen with nothing else done.
        /// </summary>
        private async Task StartFullSync(string syncParameter)
        {
            bool startSync = !_sharedPreferences.Value.SyncConfirmationNeeded;
            if(!startSync)
            {
                // The Yes and No labels are passed as the dialog's two buttons, and the returned
                // bool replaces startSync.
                startSync = await Dialog.ShowMessage(SharedStrings.Sync_ConfirmationMessage, null, SharedStrings.Yes, SharedStrings.No);
            }

            if(startSync)
            {
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
                new SyncViewModel.SyncParameters(SyncType.Full, syncParameter));
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one runs the reload on a thread-pool task that is not
        /// awaited. The two property notifications are therefore raised right away and may come
        /// before the new Items are set.
        /// </summary>
        private void OnSyncFinishedMessageReceived(object sender, SyncFinishedMessage message)
        {
            Task.Run(() => LoadMenu(true));
            OnPropertyChanged(nameof(MultiDevice));
            OnPropertyChanged(nameof(IsForcefullyLoggedOut));
        }

        /// <summary>
        /// Rebuilds synchronously as a settings change, then refreshes the multi-device and
        /// forced-logout bindings.
        /// </summary>
        private void OnMenuItemsChangedMessageReceived(object sender, MenuItemsChangedMessage message)
        {
            LoadMenu(true);
            OnPropertyChanged(nameof(MultiDevice));
            OnPropertyChanged(nameof(IsForcefullyLoggedOut));
        }

        /// <summary>
        /// Rebuilding on a language change gives the menu items a new build after the language
        /// switch; the handling matches the menu-items-changed handler.
        /// </summary>
        private void OnLanguageChangedMessageReceived(object sender, LanguageChangedMessage message)
        {
            LoadMenu(true);
            OnPropertyChanged(nameof(MultiDevice));
            OnPropertyChanged(nameof(IsForcefullyLoggedOut));
        }

        /// <summary>
        /// A change in the purchase-order count reloads the menu as a non-settings change, on a
        /// thread-pool task that is not awaited.
        /// </summary>
        private void OnPurchaseOrderListMessageReceived(object sender, PurchaseOrderListViewModel.ItemsCountChangedMessage message)
        {
            Task.Run(() => LoadMenu(false));
        }

        /// <summary>
        /// When continuous timers are in use and the working day is started, logout first goes to
        /// the end-of-day screen via EndDay(true). Otherwise it runs a full sync tagged "LogOut",
        /// which still asks for confirmation if the preferences require it.
        /// </summary>
        private async Task HandleLogOutCommand()
        {
            if(_settingsManager.Value.GetSettings().TmsAndContinuousTimersInUse && _timerManager.Value.IsDayStarted())
            {
                await Navigation.NavigateToRootAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(
                    StartEndDayViewModel.NavigationData.EndDay(true));
            }
            else
            {
                await StartFullSync("LogOut");
            }
        }
    }
}
