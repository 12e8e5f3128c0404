/*
 * Registers the app's shared services in a Unity container and pairs each view model type with the
 * view type that displays it. InitializeModule works in two passes. First it puts services on the
 * container it is given, mostly as one-per-container instances, with a few helpers built fresh on
 * each resolve and two objects constructed on the spot. Then it hands every view model/view pair
 * to the wrapper through RegisterBinding. The wrapper given to the constructor is the one shared
 * piece of state: it feeds the two eagerly built objects and receives every binding. So the
 * constructor must have stored it before InitializeModule runs.
 */
using NorbeVio.Content.About;
using NorbeVio.Content.AbsenceDetails;
using NorbeVio.Content.AbsenceList;
using NorbeVio.Content.Addresses.AddressList;
using NorbeVio.Content.Addresses.AddressPicker;
using NorbeVio.Content.ArticleList;
using NorbeVio.Content.ArticleRequest;
using NorbeVio.Content.ChecklistAdd;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.ChecklistName;
using NorbeVio.Content.ChecklistReport;
using NorbeVio.Content.CircuitListReport;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.CommonItemDetails;
using NorbeVio.Content.ContactEdit;
using NorbeVio.Content.Contacts.ContactList;
using NorbeVio.Content.Contacts.ContactPicker;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Content.Customers.CustomerList;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Content.DefectDescription.Quote;
using NorbeVio.Content.DeliveryNote;
using NorbeVio.Content.DescriptionDetails;
using NorbeVio.Content.DescriptionList;
using NorbeVio.Content.Dictionary;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Documents;
using NorbeVio.Content.Events;
using NorbeVio.Content.Events.ContextDialogs;
using NorbeVio.Content.Events.EventNotification;
using NorbeVio.Content.Events.Helpers;
using NorbeVio.Content.Events.ListOptions;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Content.GroupingsConfig;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.InstallationList.ListOptions;
using NorbeVio.Content.InstallationsFilterOptions;
using NorbeVio.Content.InstalledMaterialHandling;
using NorbeVio.Content.Invoice;
using NorbeVio.Content.KnownOrderNumber;
using NorbeVio.Content.KnownOrderNumberResult;
using NorbeVio.Content.Mail;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.Map;
using NorbeVio.Content.MaterialAdditionalInfo;
using NorbeVio.Content.MaterialDetails;
using NorbeVio.Content.MaterialList;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.MigrateFromOldClient;
using NorbeVio.Content.MultipleDevicesLoggedOut;
using NorbeVio.Content.MultipleDevicesReport;
using NorbeVio.Content.MyTasks;
using NorbeVio.Content.NfcReader;
using NorbeVio.Content.NotImplemented;
using NorbeVio.Content.OrderDetails.Categories;
using NorbeVio.Content.OrderDetails.Order;
using NorbeVio.Content.OrderDetails.Quote;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderList.ListOptions;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderMessage;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Participants;
using NorbeVio.Content.PurchaseOrderInfo;
using NorbeVio.Content.PurchaseOrderReport;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.PurchaseOrders.Helper;
using NorbeVio.Content.PurchaseOrders.Reception;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Content.QuickList;
using NorbeVio.Content.QuickList.AddToOrder;
using NorbeVio.Content.QuickList.QuickListItem;
using NorbeVio.Content.QuoteHoursAndCosts;
using NorbeVio.Content.QuoteHoursEdit;
using NorbeVio.Content.QuoteInfo;
using NorbeVio.Content.QuoteInfoGroupings;
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.QuoteMaterialDetails;
using NorbeVio.Content.QuoteMaterialList;
using NorbeVio.Content.QuoteMenu;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.RejectOrder;
using NorbeVio.Content.ReleaseNotes;
using NorbeVio.Content.ServiceReport;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.SettingsBasicData;
using NorbeVio.Content.SettingsConnections;
using NorbeVio.Content.SettingsEmail;
using NorbeVio.Content.SettingsLanguage;
using NorbeVio.Content.SettingsMenu;
using NorbeVio.Content.SettingsNotification;
using NorbeVio.Content.SettingsOptions;
using NorbeVio.Content.SettingsOrder;
using NorbeVio.Content.SettingsPicture;
using NorbeVio.Content.SettingsStoreAndOrdering;
using NorbeVio.Content.SettingsSystemTools;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.SignLaterItems;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.StockTaking;
using NorbeVio.Content.StoreItemAddReturnDiscard;
using NorbeVio.Content.StoreItemEdit;
using NorbeVio.Content.StoreItemList;
using NorbeVio.Content.StoreItemRequest;
using NorbeVio.Content.Sync;
using NorbeVio.Content.SyncPostpone;
using NorbeVio.Content.Test;
using NorbeVio.Content.TimeInputNotification.Daily;
using NorbeVio.Content.TimeInputNotification.MessageProvider;
using NorbeVio.Content.TimeInputNotification.Weekly;
using NorbeVio.Content.Timer;
using NorbeVio.Content.TimersReport;
using NorbeVio.Content.TravelLog;
using NorbeVio.Content.TravelLog.Credentials;
using NorbeVio.Content.TravelLog.ListOptions;
using NorbeVio.Content.TripDetails;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Layout;
using NorbeVio.Services.Map;
using NorbeVio.Services.EventNotification;
using NorbeVio.Services.ExternalFileReceiver;
using NorbeVio.Services.Media;
using NorbeVio.Services.NotificationPresenterService;
using NorbeVio.Services.Nfc;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Services.TakePicture;
using NorbeVio.Services.TimeInputNotification;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Shared;
using NorbeVio.Shared.Equipment;
using NorbeVio.Shared.Pricing;
using NorbeVio.Wizards.CustomerWizard.Steps;
using NorbeVio.Wizards.DeliveryNoteWizard.Steps;
using NorbeVio.Wizards.EquipmentSite.Equipment.Steps;
using NorbeVio.Wizards.EquipmentSite.Site.Steps;
using NorbeVio.Wizards.OrderWizard;
using NorbeVio.Wizards.OrderWizard.Steps;
using Unity;
using Unity.Lifetime;

namespace NorbeVio
{
    /// <summary>
    /// Implements IComponentRegistration and keeps no state beyond the wrapper. Calling
    /// InitializeModule twice on the same container repeats every registration; Unity then keeps
    /// the later mapping for each type.
    /// </summary>
    public class CompositionRootRegistration : IComponentRegistration
    {
        /// <summary>
        /// Set once in the constructor and never reassigned. Two things depend on it: the
        /// MenuController and TimeInputMessageProvider instances built during registration, and
        /// every RegisterBinding call in the view-model section.
        /// </summary>
        private readonly UnityContainerWrapper _wrapper;

        /// <summary>
        /// Only stores the wrapper; nothing is registered until InitializeModule is called. The
        /// constructor has no null check, so a missing wrapper surfaces later, at the first use of
        /// _wrapper inside InitializeModule.
        /// </summary>
        public CompositionRootRegistration(UnityContainerWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        /// <summary>
        /// Services go straight onto the container argument, while view bindings go through
        /// _wrapper. Nothing here ties the argument to the container inside the wrapper. Apart from
        /// the two RegisterInstance calls, nothing is built here; Unity builds each type lazily on
        /// first resolve, so the order of the RegisterType lines does not matter for dependency
        /// resolution.
        /// </summary>
        public void InitializeModule(UnityContainer container)
        {
            // A concrete type registered with ContainerControlledLifetimeManager: the first
            // resolve of LayoutSettings builds it, and every later resolve from this container
            // returns that same object, so all consumers share one settings instance.
            container.RegisterType<LayoutSettings>(new ContainerControlledLifetimeManager());

            // Both layout registrations are singletons per container. If LayoutViewModel takes an
            // ILayoutAdapter in its constructor, it receives the same adapter object as every
            // other consumer.
            container.RegisterType<ILayoutAdapter, LayoutAdapter>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILayoutViewModel, LayoutViewModel>(new ContainerControlledLifetimeManager());

            // Mapping an interface to a class means consumers ask for IContentAnalytics and get
            // ContentAnalytics. Changing the right-hand type here swaps the implementation for
            // every consumer at once.
            container.RegisterType<IContentAnalytics, ContentAnalytics>(new ContainerControlledLifetimeManager());
            // Unlike the RegisterType lines, this builds MenuController immediately, during
            // InitializeModule, with the wrapper. Its constructor therefore runs before any
            // RegisterBinding call below. The registration is under the concrete type only, so
            // resolving it by any interface it may implement is not covered here.
            container.RegisterInstance(typeof(MenuController), new MenuController(_wrapper), new ContainerControlledLifetimeManager());
            // Media and picture-taking are separate interfaces, each with its own singleton. A
            // class that needs both receives two objects, one per registration.
            container.RegisterType<IMediaService, MediaService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITakePictureService, TakePictureService>(new ContainerControlledLifetimeManager());
            // Every consumer of IMapService gets the single GoogleMapsService instance. Two view
            // models that both take IMapService share one object and any state it holds.
            container.RegisterType<IMapService, GoogleMapsService>(new ContainerControlledLifetimeManager());
            // Registered as a singleton, so every consumer shares one notification service
            // instance for the life of the container.
            container.RegisterType<IEventNotificationService, EventNotificationService>(new ContainerControlledLifetimeManager());
            // No lifetime manager is given, so Unity's default transient lifetime applies: each
            // resolve of EventSyncHelper builds a new object. Two view models that each take it
            // get two separate helpers that share no state.
            container.RegisterType<EventSyncHelper>();
            // A singleton, so all consumers of INfcListenerService share the one
            // NfcListenerService instance.
            container.RegisterType<INfcListenerService, NfcListenerService>(new ContainerControlledLifetimeManager());
            // The two messaging interfaces are mapped to two different classes, each its own
            // singleton. Resolving IExtendedMessagingService never yields the
            // PhoneMessagingService object, or the other way round.
            container.RegisterType<IExtendedMessagingService, ExtendedMessagingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPhoneMessagingService, PhoneMessagingService>(new ContainerControlledLifetimeManager());
            // A singleton service. TimeInputMessageProvider, registered two lines below, is built
            // separately with the wrapper, not resolved from this service.
            container.RegisterType<ITimeInputNotificationService, TimeInputNotificationService>(new ContainerControlledLifetimeManager());
            // Registered as a container-wide singleton, like the other service interfaces in this
            // block.
            container.RegisterType<INotificationPresenterService, NotificationPresenterService>(new ContainerControlledLifetimeManager());
            // Both handlers for outside input, received files and URLs, are singletons, so
            // whichever consumer resolves them first creates the shared instance.
            container.RegisterType<IExternalFileReceiverService, ExternalFileReceiverService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUrlHandlingService, UrlHandlingService>(new ContainerControlledLifetimeManager());
            // Built eagerly with the wrapper, like MenuController. The container keeps this exact
            // object and returns it for every resolve of TimeInputMessageProvider.
            container.RegisterInstance(typeof(TimeInputMessageProvider), new TimeInputMessageProvider(_wrapper), new ContainerControlledLifetimeManager());
            // A concrete type with a singleton lifetime, so TimerMenuController is built on first
            // resolve and then reused. Unlike MenuController above, Unity builds it and supplies
            // its constructor arguments itself.
            container.RegisterType<TimerMenuController>(new ContainerControlledLifetimeManager());
            // No lifetime manager, so this is transient: every resolve of IOrderWizardLauncher
            // creates a new OrderWizardLauncher, and no state carries over between launches.
            container.RegisterType<IOrderWizardLauncher, OrderWizardLauncher>();
            // Both helpers below are transient like the wizard launcher, so each consumer gets its
            // own instance.
            container.RegisterType<IEquipmentHistoryMenuHandler, EquipmentHistoryMenuHandler>();
            container.RegisterType<IPurchaseOrderHelper, PurchaseOrderHelper>();


            // VIEW-MODELS
            _wrapper.RegisterBinding<MainMenuViewModel, MainMenuView>();
            // RegisterBinding takes the view model type first and the view type second. Everything
            // from here to the end of the method goes through the wrapper, not the container
            // argument.
            _wrapper.RegisterBinding<OrderListViewModel, OrderListView>();
            // A list screen and its options screen are bound as separate pairs, so each gets its
            // own view model type.
            _wrapper.RegisterBinding<OrderListListOptionsViewModel, OrderListListOptionsView>();
            _wrapper.RegisterBinding<NotImplementedViewModel, NotImplementedView>();
            _wrapper.RegisterBinding<OrderMenuViewModel, OrderMenuView>();
            _wrapper.RegisterBinding<MenuPopupViewModel, MenuPopupView>();
            _wrapper.RegisterBinding<NotePopupViewModel, NotePopupView>();
            _wrapper.RegisterBinding<DescriptionDetailsViewModel, DescriptionDetailsView>();
            // The pairing comes from the two type arguments, not from matching names.
            // DescriptionListViewModel goes to DescriptionsListView, even though the view name has
            // an extra "s".
            _wrapper.RegisterBinding<DescriptionListViewModel, DescriptionsListView>();
            _wrapper.RegisterBinding<SyncViewModel, SyncView>();
            _wrapper.RegisterBinding<SyncSelectorViewModel, SyncSelectorView>();
            _wrapper.RegisterBinding<HoursAndCostsListViewModel, HoursAndCostsListView>();
            _wrapper.RegisterBinding<HoursAndCostDetailsViewModel, HoursAndCostDetailsView>();
            _wrapper.RegisterBinding<HoursAndCostDetailsInfoViewModel, HoursAndCostDetailsInfoView>();
            _wrapper.RegisterBinding<DriverLogMainViewModel, DriverLogMainView>();
            _wrapper.RegisterBinding<DriverLogPassengerViewModel, DriverLogPassengerView>();
            _wrapper.RegisterBinding<DriverLogTrailerViewModel, DriverLogTrailerView>();
            _wrapper.RegisterBinding<FinishOrderViewModel, FinishOrderView>();
            _wrapper.RegisterBinding<MaterialListViewModel, MaterialListView>();
            _wrapper.RegisterBinding<MaterialDetailsViewModel, MaterialDetailsView>();
            _wrapper.RegisterBinding<MaterialDetailsPurchaseOrderViewModel, MaterialDetailsPurchaseOrderView>();
            _wrapper.RegisterBinding<MaterialDetailsOtherViewModel, MaterialDetailsOtherView>();
            // Another case where the names differ: MaterialsCountPopupViewModel is paired with
            // MaterialCountPopupView. Renaming either type means updating this line by hand.
            _wrapper.RegisterBinding<MaterialsCountPopupViewModel, MaterialCountPopupView>();
            _wrapper.RegisterBinding<MaterialSearchViewModel, MaterialSearchView>();
            _wrapper.RegisterBinding<MyTasksListViewModel, MyTasksListView>();
            _wrapper.RegisterBinding<MyTaskFormViewModel, MyTaskFormView>();
            _wrapper.RegisterBinding<QuickListEditViewModel, QuickListEditView>();
            _wrapper.RegisterBinding<QuickListItemEditViewModel, QuickListItemEditView>();
            _wrapper.RegisterBinding<QuickListListViewModel, QuickListListView>();
            // The namespace-qualified name binds to exactly the type in
            // NorbeVio.Content.QuickList.QuickListItem, whatever other types the using directives
            // above bring into scope.
            _wrapper.RegisterBinding<NorbeVio.Content.QuickList.QuickListItem.QuicklistitemListViewModel, QuicklistitemListView>();
            _wrapper.RegisterBinding<QuickListAddToOrderViewModel, QuickListAddToOrderView>();
            _wrapper.RegisterBinding<QuickListAddToOrderAdditionalInfoViewModel, QuickListAddToOrderAdditionalInfoView>();
            _wrapper.RegisterBinding<MyTasksListFilterViewModel, MyTasksListFilterView>();
            // Order, quote and personal documents each have their own view model class and their
            // own view class. Three bindings are needed, one for each variant.
            _wrapper.RegisterBinding<DocumentsListViewModelOrder, DocumentsListViewOrder>();
            _wrapper.RegisterBinding<DocumentsListViewModelQuote, DocumentsListViewQuote>();
            _wrapper.RegisterBinding<DocumentsListViewModelPersonal, DocumentsListViewPersonal>();
            // The type is named the same as its namespace,
            // NorbeVio.Controls.Form.ValuePicker. The full path makes the reference resolve
            // to the control type and not the namespace.
            _wrapper.RegisterBinding<ValuePickerViewModel, NorbeVio.Controls.Form.ValuePicker.ValuePicker>();
            // View types need no "View" suffix. PricingDetails here, and the editor controls
            // further down, are bound the same way as the view classes.
            _wrapper.RegisterBinding<PricingDetailsViewModel, PricingDetails>();
            _wrapper.RegisterBinding<ScanBarcodeViewModel, ScanBarcodeView>();
            _wrapper.RegisterBinding<ScanNfcViewModel, ScanNfcView>();
            _wrapper.RegisterBinding<SettingsLanguageViewModel, SettingsLanguageView>();
            _wrapper.RegisterBinding<SignatureViewModel, SignatureView>();
            _wrapper.RegisterBinding<SignLaterListViewModel, SignLaterListView>();
            _wrapper.RegisterBinding<SettingsConnectionsViewModel, SettingsConnectionsView>();
            _wrapper.RegisterBinding<SettingsEmailViewModel, SettingsEmailView>();
            _wrapper.RegisterBinding<PasswordPopupViewModel, PasswordPopupView>();
            _wrapper.RegisterBinding<ChecklistListViewModel, ChecklistListView>();
            _wrapper.RegisterBinding<ChecklistAddViewModel, ChecklistAddView>();
            _wrapper.RegisterBinding<CommonItemContentViewModel, CommonItemContentView>();
            _wrapper.RegisterBinding<CommonItemContentServiceTasksViewModel, CommonItemContentServiceTasksView>();
            _wrapper.RegisterBinding<CommonItemContentChecklistViewModel, CommonItemContentChecklistView>();
            _wrapper.RegisterBinding<ChecklistNameViewModel, ChecklistNameView>();
            _wrapper.RegisterBinding<SettingsOrderViewModel, SettingsOrderView>();
            _wrapper.RegisterBinding<SettingsOrderSummaryViewModel, SettingsOrderSummaryView>();
            // The three common-item detail views are written with their full namespace. The
            // compiler resolves them exactly as it would the short names if those are unambiguous.
            _wrapper.RegisterBinding<CommonItemDetailsViewModel, NorbeVio.Content.CommonItemDetails.CommonItemDetailsView>();
            _wrapper.RegisterBinding<CommonItemServiceTaskDetailsViewModel, NorbeVio.Content.CommonItemDetails.CommonItemServiceTaskDetailsView>();
            _wrapper.RegisterBinding<CommonItemChecklistDetailsViewModel, NorbeVio.Content.CommonItemDetails.CommonItemChecklistDetailsView>();
            _wrapper.RegisterBinding<SettingsSystemToolsViewModel, SettingsSystemToolsView>();
            _wrapper.RegisterBinding<MigrateFromOldClientViewModel, MigrateFromOldClientView>();
            _wrapper.RegisterBinding<SettingsNotificationViewModel, SettingsNotificationView>();
            _wrapper.RegisterBinding<SettingsMenuViewModel, SettingsMenuView>();
            // Determinate and indeterminate progress dialogs are bound as separate pairs, each
            // with its own view model type and view.
            _wrapper.RegisterBinding<ProgressDialogViewModel, ProgressDialogView>();
            _wrapper.RegisterBinding<IndeterminateProgressDialogViewModel, IndeterminateProgressDialogView>();
            _wrapper.RegisterBinding<WriteValuesToNfcPopupViewModel, WriteValuesToNfcPopupView>();
            // The conformity view is namespace-qualified in the same way as the common-item detail
            // views above.
            _wrapper.RegisterBinding<ChecklistItemConformityViewModel, NorbeVio.Content.CommonItemDetails.ChecklistItemConformityView>();
            _wrapper.RegisterBinding<UploadDatabasePopupViewModel, UploadDatabasePopupView>();
            _wrapper.RegisterBinding<SignaturePopupViewModel, SignaturePopupView>();
            _wrapper.RegisterBinding<AboutViewModel, AboutView>();
            // A form sub-control is bound through the same call as full screens, with its
            // namespace written out in full.
            _wrapper.RegisterBinding<GroupingSubformViewModel, NorbeVio.Controls.Form.Groupings.GroupingSubform>();
            _wrapper.RegisterBinding<ErrorDialogViewModel, ErrorDialogView>();
            _wrapper.RegisterBinding<DocumentDetailsViewModel, DocumentDetailsView>();
            _wrapper.RegisterBinding<ErrorReportViewModel, ErrorReportView>();
            _wrapper.RegisterBinding<DictionaryInfoViewModel, DictionaryInfoView>();
            // The view model is named ...ConfigSetViewModel but its view is GroupingsConfigView.
            // Only this line links the two.
            _wrapper.RegisterBinding<GroupingsConfigSetViewModel, GroupingsConfigView>();
            _wrapper.RegisterBinding<OrderMessageViewModel, OrderMessageView>();
            _wrapper.RegisterBinding<GroupingsListsConfigViewModel, GroupingsListsConfigView>();
            _wrapper.RegisterBinding<GroupingValueDetailsViewModel, GroupingValueDetailsView>();
            _wrapper.RegisterBinding<SinglePinMapViewModel, SinglePinMapView>();
            _wrapper.RegisterBinding<MultiPinMapViewModel, MultiPinMapView>();
            _wrapper.RegisterBinding<ArticleRequestDetailsViewModel, ArticleRequestDetailsView>();
            _wrapper.RegisterBinding<ArticleListViewModel, ArticleListView>();
            _wrapper.RegisterBinding<HoursSummaryReportViewModel, HoursSummaryReportView>();
            _wrapper.RegisterBinding<HoursSummaryReportFilterViewModel, HoursSummaryReportFilterView>();
            _wrapper.RegisterBinding<OrderSummaryReportViewModel, OrderSummaryReportView>();
            _wrapper.RegisterBinding<CustomerPickerViewModel, CustomerPickerView>();
            _wrapper.RegisterBinding<CustomerListViewModel, CustomerListView>();
            _wrapper.RegisterBinding<ParticipantsOrderMenuViewModel, ParticipantsOrderMenuView>();
            _wrapper.RegisterBinding<OrderDefectInfoViewModel, OrderDefectInfoView>();
            _wrapper.RegisterBinding<ParticipantsWizardViewModel, ParticipantsWizardView>();
            // CategoriesCommonView is named with its full namespace path.
            _wrapper.RegisterBinding<CategoriesCommonViewModel, NorbeVio.Content.OrderDetails.Categories.CategoriesCommonView>();
            _wrapper.RegisterBinding<InvoiceDetailsViewModel, InvoiceDetailsView>();
            _wrapper.RegisterBinding<RejectOrderViewModel, RejectOrderView>();
            _wrapper.RegisterBinding<OrderMenuDefectDescriptionViewModel, OrderMenuDefectDescriptionView>();
            _wrapper.RegisterBinding<ContactEditViewModel, ContactEditView>();
            _wrapper.RegisterBinding<ServiceReportViewModel, ServiceReportView>();
            _wrapper.RegisterBinding<ServiceReportFilterViewModel, ServiceReportFilterView>();
            _wrapper.RegisterBinding<ChecklistReportViewModel, ChecklistReportView>();
            _wrapper.RegisterBinding<CustomerMainViewModel, CustomerMainView>();
            _wrapper.RegisterBinding<AbsenceListViewModel, AbsenceListView>();
            _wrapper.RegisterBinding<AbsenceDetailViewModel, AbsenceDetailView>();
            _wrapper.RegisterBinding<EventsListViewModel, EventsListView>();
            _wrapper.RegisterBinding<SettingsOptionsViewModel, SettingsOptionsView>();
            _wrapper.RegisterBinding<EventListOptionsViewModel, EventListOptionsView>();
            // Both type arguments are fully qualified, so this binding does not depend on which
            // DismissalViewModel or DismissalView the using directives would pick.
            _wrapper.RegisterBinding<NorbeVio.Content.Events.ContextDialogs.DismissalViewModel, NorbeVio.Content.Events.ContextDialogs.DismissalView>();
            _wrapper.RegisterBinding<ReleaseNotesViewModel, ReleaseNotesView>();
            _wrapper.RegisterBinding<SettingsPictureViewModel, SettingsPictureView>();
            _wrapper.RegisterBinding<MaterialAdditionalInfoViewModel, MaterialAdditionalInfoView>();
            _wrapper.RegisterBinding<SettingsBasicDataViewModel, SettingsBasicDataView>();
            _wrapper.RegisterBinding<TravelLogMainViewModel, TravelLogMainView>();
            // Both the travel-log options pair and the credentials pair are spelled out in full.
            // Each still uses its own matching using directive.
            _wrapper.RegisterBinding<NorbeVio.Content.TravelLog.ListOptions.TravelLogListOptionsViewModel, NorbeVio.Content.TravelLog.ListOptions.TravelLogListOptionsView>();
            _wrapper.RegisterBinding<NorbeVio.Content.TravelLog.Credentials.TravelLogCredentialsViewModel, NorbeVio.Content.TravelLog.Credentials.TravelLogCredentialsView>();
            _wrapper.RegisterBinding<TripDetailsMainViewModel, TripDetailsMainView>();
            _wrapper.RegisterBinding<CostDetailsViewModel, CostDetailsView>();
            _wrapper.RegisterBinding<CalculateDistanceViewModel, CalculateDistanceView>();
            _wrapper.RegisterBinding<OtherCostsViewModel, OtherCostsView>();
            _wrapper.RegisterBinding<SetRealStartDateViewModel, SetRealStartDateView>();
            _wrapper.RegisterBinding<SyncPostponeViewModel, SyncPostponeView>();
            _wrapper.RegisterBinding<CircuitListReportViewModel, CircuitListReportView>();
            _wrapper.RegisterBinding<MultipleDevicesReportViewModel, MultipleDevicesReportView>();
            _wrapper.RegisterBinding<MultipleDevicesLoggedOutViewModel, MultipleDevicesLoggedOutView>();
            _wrapper.RegisterBinding<StoreItemListViewModel, StoreItemListView>();
            _wrapper.RegisterBinding<StockTakingListViewModel, StockTakingListView>();
            _wrapper.RegisterBinding<StoreItemAddReturnDiscardViewModel, StoreItemAddReturnDiscardView>();
            _wrapper.RegisterBinding<SettingsStoreAndOrderingViewModel, SettingsStoreAndOrderingView>();
            _wrapper.RegisterBinding<PurchaseOrderReportViewModel, PurchaseOrderReportView>();
            _wrapper.RegisterBinding<InstalledMaterialHandlingViewModel, InstalledMaterialHandlingView>();
            _wrapper.RegisterBinding<MailViewModel, MailView>();
            _wrapper.RegisterBinding<QuoteListViewModel, QuoteListView>();
            _wrapper.RegisterBinding<QuoteHoursEditViewModel, QuoteHoursEditView>();
            _wrapper.RegisterBinding<QuoteHoursAndCostsListViewModel, QuoteHoursAndCostsListView>();
            _wrapper.RegisterBinding<QuoteMenuDefectDescriptionViewModel, QuoteMenuDefectDescriptionView>();
            _wrapper.RegisterBinding<OrderWizardDefectInfoViewModel, OrderWizardDefectInfoView>();
            _wrapper.RegisterBinding<QuoteDefectInfoViewModel, QuoteDefectInfoView>();
            _wrapper.RegisterBinding<QuoteGeneralViewModel, QuoteGeneralView>();
            _wrapper.RegisterBinding<QuoteSummaryReportViewModel, QuoteSummaryReportView>();
            _wrapper.RegisterBinding<QuoteSummaryReportSettingsViewModel, QuoteSummaryReportSettingsView>();
            _wrapper.RegisterBinding<OrderGeneralViewModel, OrderGeneralView>();
            _wrapper.RegisterBinding<OrderWorkLocationViewModel, OrderWorkLocationView>();
            _wrapper.RegisterBinding<OrderWorkLocationAddressDetailsViewModel, OrderWorkLocationAddressDetailsView>();
            // Each order wizard step has its own view model/view pair. The binding order here has
            // no bearing on the order in which the wizard shows the steps.
            _wrapper.RegisterBinding<OrderWizardCustomerStepViewModel, OrderWizardCustomerStepView>();
            _wrapper.RegisterBinding<OrderWizardGeneralStepViewModel, OrderWizardGeneralStepView>();
            _wrapper.RegisterBinding<OrderWizardParticipantsStepViewModel, OrderWizardParticipantsStepView>();
            _wrapper.RegisterBinding<OrderWizardDefectDescriptionStepViewModel, OrderWizardDefectDescriptionStepView>();
            _wrapper.RegisterBinding<OrderWizardWorkLocationStepViewModel, OrderWizardWorkLocationStepView>();
            // Equipment and site wizard steps are bound pair by pair, like the order wizard steps
            // above.
            _wrapper.RegisterBinding<EquipmentWizardAddStepViewModel, EquipmentWizardAddStepView>();
            _wrapper.RegisterBinding<EquipmentWizardGeneralStepViewModel, EquipmentWizardGeneralStepView>();
            _wrapper.RegisterBinding<SiteWizardAddStepViewModel, SiteWizardAddStepView>();
            _wrapper.RegisterBinding<SiteWizardCustomerStepViewModel, SiteWizardCustomerStepView>();
            _wrapper.RegisterBinding<InstallationDetailsViewModel, InstallationDetailsView>();
            // These installation editors are controls without a "View" suffix. Their view models
            // keep the usual ...ViewModel naming.
            _wrapper.RegisterBinding<InstallationDetailsCommentEditorViewModel, InstallationDetailsCommentEditor>();
            _wrapper.RegisterBinding<EquipmentPreferredTechnicianEditorViewModel, EquipmentPreferredTechnicianEditor>();
            _wrapper.RegisterBinding<InstallationAdditionalInfoEditorViewModel, InstallationAdditionalInfoEditor>();
            _wrapper.RegisterBinding<InstallationCustomerEditorViewModel, InstallationCustomerEditor>();
            _wrapper.RegisterBinding<DocumentPictureContentViewModel, DocumentPictureContentView>();
            _wrapper.RegisterBinding<DocumentCircuitMainViewModel, DocumentCircuitMainView>();
            _wrapper.RegisterBinding<DocumentCircuitDistributionViewModel, DocumentCircuitDistributionView>();
            _wrapper.RegisterBinding<DocumentCircuitsListViewModel, DocumentCircuitsListView>();
            _wrapper.RegisterBinding<DocumentCircuitDetailsViewModel, DocumentCircuitDetailsView>();
            _wrapper.RegisterBinding<DocumentCircuitInstallationViewModel, DocumentCircuitInstallationView>();
            _wrapper.RegisterBinding<DocumentCircuitsListImportViewModel, DocumentCircuitsListImportView>();
            _wrapper.RegisterBinding<KnownOrderNumberViewModel, KnownOrderNumberView>();
            _wrapper.RegisterBinding<KnownOrderNumberResultViewModel, KnownOrderNumberResultView>();
            _wrapper.RegisterBinding<InstallationListViewModel, InstallationListView>();
            _wrapper.RegisterBinding<InstallationListOptionsViewModel, InstallationListOptionsView>();
            // Customer wizard steps: main, work location, address and contact, each as its own
            // pair.
            _wrapper.RegisterBinding<CustomerWizardMainStepViewModel, CustomerWizardMainStepView>();
            _wrapper.RegisterBinding<CustomerWizardWorkLocationStepViewModel, CustomerWizardWorkLocationStepView>();
            _wrapper.RegisterBinding<CustomerWizardAddressStepViewModel, CustomerWizardAddressStepView>();
            _wrapper.RegisterBinding<CustomerWizardContactStepViewModel, CustomerWizardContactStepView>();
            _wrapper.RegisterBinding<AddressListViewModel, AddressListView>();
            _wrapper.RegisterBinding<AddressPickerViewModel, AddressPickerView>();
            _wrapper.RegisterBinding<ContactListViewModel, ContactListView>();
            _wrapper.RegisterBinding<ContactPickerViewModel, ContactPickerView>();
            _wrapper.RegisterBinding<InstallationsFilterOptionsViewModel, InstallationsFilterOptionsView>();
            _wrapper.RegisterBinding<QuoteWizardInfoStepViewModel, QuoteWizardInfoStepView>();
            _wrapper.RegisterBinding<QuoteInfoViewModel, QuoteInfoView>();
            _wrapper.RegisterBinding<QuoteMenuViewModel, QuoteMenuView>();
            _wrapper.RegisterBinding<QuoteInfoGroupingsViewModel, QuoteInfoGroupingsView>();
            _wrapper.RegisterBinding<QuoteMaterialListViewModel, QuoteMaterialListView>();
            _wrapper.RegisterBinding<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsView>();
            _wrapper.RegisterBinding<PurchaseOrderListViewModel, PurchaseOrderListView>();
            // PurchaseOrderEditor is another control bound without a "View" suffix.
            _wrapper.RegisterBinding<PurchaseOrderEditorViewModel, PurchaseOrderEditor>();
            _wrapper.RegisterBinding<QuerySupplierViewModel, QuerySupplierView>();
            // Purchase order sending is split over three screens (general, delivery, delivery
            // address), each bound on its own.
            _wrapper.RegisterBinding<PurchaseOrderSendGeneralViewModel, PurchaseOrderSendGeneralView>();
            _wrapper.RegisterBinding<PurchaseOrderSendDeliveryViewModel, PurchaseOrderSendDeliveryView>();
            _wrapper.RegisterBinding<PurchaseOrderSendDeliveryAddressViewModel, PurchaseOrderSendDeliveryAddressView>();
            _wrapper.RegisterBinding<DeliveryNoteWizardDetailsStepViewModel, DeliveryNoteWizardDetailsStepView>();
            _wrapper.RegisterBinding<PurchaseOrderInfoViewModel, PurchaseOrderInfoView>();
            _wrapper.RegisterBinding<PurchaseOrderListItemListViewModel, PurchaseOrderListItemListView>();
            _wrapper.RegisterBinding<PurchaseOrderReceptionMaterialListViewModel, PurchaseOrderReceptionMaterialListView>();
            _wrapper.RegisterBinding<PurchaseOrderConfirmReceiptViewModel, PurchaseOrderConfirmReceiptView>();
            _wrapper.RegisterBinding<StoreItemEditViewModel, StoreItemEditView>();
            _wrapper.RegisterBinding<OtherInformationViewModel, OtherInformationView>();
            _wrapper.RegisterBinding<StoreItemRequestDetailsViewModel, StoreItemRequestDetailsView>();
            _wrapper.RegisterBinding<StoreItemRequestListViewModel, StoreItemRequestListView>();
            // Two timer screens sit side by side: the full TimersViewModel and the SimpleTimers
            // view models, each with its own view.
            _wrapper.RegisterBinding<TimersViewModel, TimersView>();
            _wrapper.RegisterBinding<SimpleTimersViewModel, SimpleTimersView>();
            _wrapper.RegisterBinding<SimpleTimersStartStopViewModel, SimpleTimersStartStopView>();
            _wrapper.RegisterBinding<DayNotStartedViewModel, DayNotStartedView>();
            _wrapper.RegisterBinding<StartEndDayViewModel, StartEndDayView>();
            _wrapper.RegisterBinding<TimersReportViewModel, TimersReportView>();
            _wrapper.RegisterBinding<TimersReportFilterViewModel, TimersReportFilterView>();
            // Starting a timer and the information shown for it are separate pairs, and so are the
            // GPS, odometer and next-action screens that follow.
            _wrapper.RegisterBinding<StartTimerViewModel, StartTimerView>();
            _wrapper.RegisterBinding<StartTimerInfoViewModel, StartTimerInfoView>();
            _wrapper.RegisterBinding<GpsPositionViewModel, GpsPositionView>();
            _wrapper.RegisterBinding<OdometerValueViewModel, OdometerValueView>();
            _wrapper.RegisterBinding<NextActionViewModel, NextActionView>();
            _wrapper.RegisterBinding<StartOdometerViewModel, StartOdometerView>();
            _wrapper.RegisterBinding<StopOdometerViewModel, StopOdometerView>();
            // The inline item picker and its popup form have separate view model types, so each
            // needs its own binding.
            _wrapper.RegisterBinding<ItemPickerViewModel, ItemPickerView>();
            _wrapper.RegisterBinding<ItemPickerPopupViewModel, ItemPickerPopupView>();
            _wrapper.RegisterBinding<SortingPopupViewModel, SortingPopupView>();
            // Namespace-qualified on both sides, like the dismissal binding. The
            // EventNotificationService registered in the container earlier is a separate type.
            _wrapper.RegisterBinding<NorbeVio.Content.Events.EventNotification.EventNotificationViewModel, NorbeVio.Content.Events.EventNotification.EventNotificationView>();
            _wrapper.RegisterBinding<MessagePopupViewModel, MessagePopupView>();
            // DatePickerPopupViewModelEx is a type of its own with its own view. Binding the plain
            // date picker does not cover it.
            _wrapper.RegisterBinding<DatePickerPopupViewModel, DatePickerPopupView>();
            _wrapper.RegisterBinding<DatePickerPopupViewModelEx, DatePickerPopupViewEx>();
            // Daily and weekly time-input notifications use separate view models and views.
            _wrapper.RegisterBinding<DailyTimeInputNotificationViewModel, DailyTimeInputNotificationView>();
            _wrapper.RegisterBinding<WeeklyTimeInputNotificationViewModel, WeeklyTimeInputNotificationView>();
            _wrapper.RegisterBinding<DeliveryNoteSuppliersListViewModel, DeliveryNoteSuppliersListView>();
            _wrapper.RegisterBinding<DeliveryNoteListViewModel, DeliveryNoteListView>();
            // The scheduler options and the calendar color selector are each bound on their own.
            _wrapper.RegisterBinding<MyTasksSchedulerOptionsViewModel, MyTasksSchedulerOptionsView>();
            _wrapper.RegisterBinding<CalendarColorSelectorViewModel, CalendarColorSelectorView>();
            // The last binding of the method. A new screen is only covered if its own line is
            // added to this list.
            _wrapper.RegisterBinding<EquipmentCommentEditorViewModel, EquipmentCommentEditorView>();
        }
    }
}
