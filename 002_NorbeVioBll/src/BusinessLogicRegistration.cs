/*
 * Wires the business layer into a Unity container. Shared preferences get one shared instance, and
 * most manager interfaces are bound to a singleton wrapper that receives only a factory delegate
 * for its concrete manager. The manager itself is built when the wrapper calls that delegate, not
 * when the interface is resolved. Two classes, MainMenuManager and SupplierClientFactory, are
 * registered as plain concrete types with no interface or wrapper. Every registration must be in
 * place before anything resolves these types, because the delegates resolve from the same
 * container at call time.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Composition;
using System;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace NorbeVio.Bll
{
    /// <summary>
    /// All registrations happen in InitializeModule; the class keeps no state of its own.
    /// </summary>
    public class BusinessLogicRegistration : IComponentRegistration
    {
        /// <summary>
        /// Binds TInterface to TWrapper as one instance per container, built with a
        /// Func&lt;TImplementation&gt; as its only constructor argument. Building the wrapper
        /// therefore resolves nothing else. The concrete manager and its own dependencies,
        /// including other manager interfaces, are built only when the wrapper invokes the
        /// delegate. So two managers whose implementations depend on each other's interfaces do not
        /// recurse when either wrapper is first resolved. TWrapper needs a constructor that takes
        /// exactly that Func, or Unity cannot build it.
        /// </summary>
        protected void RegisterLazy<TInterface, TImplementation, TWrapper>(UnityContainer container)
            where TImplementation : TInterface
            where TWrapper : TInterface
        {
            // The lambda captures the container and resolves only when invoked, which gives each
            // wrapper a way to build its manager on demand.
            Func<TImplementation> f = () => container.Resolve<TImplementation>();

            // Registered with Unity's default transient lifetime, so every call to f produces a
            // new TImplementation with its dependencies freshly injected; whether an instance is
            // reused is up to the wrapper.
            container.RegisterType<TImplementation>();

            // ContainerControlledLifetimeManager keeps one wrapper for the container's lifetime,
            // so every consumer of TInterface shares the same wrapper and the same delegate.
            container.RegisterType<TInterface, TWrapper>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(f));
        }


        /// <summary>
        /// Registers ISharedPreferences first and then the manager bindings. Because the bindings
        /// are lazy, the order of the RegisterLazy calls below does not change what gets built or
        /// when.
        /// </summary>
        public void InitializeModule(UnityContainer container)
        {

            // One SharedPreferencesSettingsPlugin per container: every component that resolves
            // ISharedPreferences gets this same instance.
            container.RegisterType<ISharedPreferences, SharedPreferencesSettingsPlugin>(new ContainerControlledLifetimeManager());


            RegisterLazy<IDescriptionManager, DescriptionManager, DescriptionManagerWrapper>(container);
            RegisterLazy<IOrderManager, OrderManager, OrderManagerWrapper>(container);
            RegisterLazy<IPurchaseOrderManager, PurchaseOrderManager, PurchaseOrderManagerWrapper>(container);
            RegisterLazy<ISettingsManager, SettingsManager, SettingsManagerWrapper>(container);


            // A concrete class registered transiently with no interface or wrapper, so each
            // resolve builds a new MainMenuManager immediately.
            container.RegisterType<MainMenuManager>();
            RegisterLazy<IHoursAndCostsManager, HoursAndCostsManager, HoursAndCostsManagerWrapper>(container);
            RegisterLazy<IIncomeCategoryManager, IncomeCategoryManager, IncomeCategoryManagerWrapper>(container);
            RegisterLazy<IStoreUpdateManager, StoreUpdateManager, StoreUpdateManagerWrapper>(container);
            RegisterLazy<IMaterialManager, MaterialManager, MaterialManagerWrapper>(container);
            RegisterLazy<ISalaryCodeManager, SalaryCodeManager, SalaryCodeManagerWrapper>(container);
            RegisterLazy<IEmployeeManager, EmployeeManager, EmployeeManagerWrapper>(container);
            RegisterLazy<IFavoriteManager, FavoriteManager, FavoriteManagerWrapper>(container);
            // The leading @ is C#'s verbatim-identifier prefix and changes nothing; this is the
            // same RegisterLazy call as the others.
            @RegisterLazy<IDocumentManager, DocumentManager, DocumentManagerWrapper>(container);
            RegisterLazy<IChecklistManager, ChecklistManager, ChecklistManagerWrapper>(container);
            RegisterLazy<IInstallationManager, InstallationManager, InstallationManagerWrapper>(container);
            RegisterLazy<IChecklistItemManager, ChecklistItemManager, ChecklistItemManagerWrapper>(container);
            RegisterLazy<IFileManager, FileManager, FileManagerWrapper>(container);
            RegisterLazy<ISignManager, SignManager, SignManagerWrapper>(container);
            RegisterLazy<ISignLaterManager, SignLaterManager, SignLaterManagerWrapper>(container);
            RegisterLazy<IServiceTasksManager, ServiceTasksManager, ServiceTasksManagerWrapper>(container);
            RegisterLazy<IContractManager, ContractManager, ContractManagerWrapper>(container);
            RegisterLazy<ICountryManager, CountryManager, CountryManagerWrapper>(container);
            RegisterLazy<ICustomerManager, CustomerManager, CustomerManagerWrapper>(container);
            RegisterLazy<IParticipantsManager, ParticipantsManager, ParticipantsManagerWrapper>(container);
            RegisterLazy<ICategoryManager, CategoryManager, CategoryManagerWrapper>(container);
            RegisterLazy<IInvoiceManager, InvoiceManager, InvoiceManagerWrapper>(container);
            RegisterLazy<IMyTaskManager, MyTaskManager, MyTaskManagerWrapper>(container);
            RegisterLazy<IDictionaryManager, DictionaryManager, DictionaryManagerWrapper>(container);
            RegisterLazy<ITerminologyManager, TerminologyManager, TerminologyManagerWrapper>(container);
            RegisterLazy<IFinishOrderManager, FinishOrderManager, FinishOrderManagerWrapper>(container);
            RegisterLazy<IOrderMenuItemVisibilityProvider, OrderMenuItemVisibilityProvider, OrderMenuItemVisibilityProviderWrapper>(container);
            RegisterLazy<IArticleRequestManager, ArticleRequestManager, ArticleRequestManagerWrapper>(container);
            RegisterLazy<IAbsenceManager, AbsenceManager, AbsenceManagerWrapper>(container);
            RegisterLazy<IPricelistManager, PricelistManager, PricelistManagerWrapper>(container);
            RegisterLazy<IPriceUpdateManager, PriceUpdateManager, PriceUpdateManagerWrapper>(container);
            RegisterLazy<IEventManager, EventManager, EventManagerWrapper>(container);
            RegisterLazy<ILocalNotificationManager, LocalNotificationManager, LocalNotificationManagerWrapper>(container);
            RegisterLazy<ITravelLogManager, TravelLogManager, TravelLogManagerWrapper>(container);
            RegisterLazy<IEquipmentHistoryManager, EquipmentHistoryManager, EquipmentHistoryManagerWrapper>(container);
            RegisterLazy<IQuoteManager, QuoteManager, QuoteManagerWrapper>(container);
            RegisterLazy<IQuoteOrderManager, QuoteOrderManager, QuoteOrderManagerWrapper>(container);
            RegisterLazy<IQuoteOrderHoursAndCostsManager, QuoteOrderHoursAndCostsManager, QuoteOrderHoursAndCostsManagerWrapper>(container);
            RegisterLazy<IQuoteOrderMaterialManager, QuoteOrderMaterialManager, QuoteOrderMaterialManagerWrapper>(container);
            RegisterLazy<IPurchaseOrderListManager, PurchaseOrderListManager, PurchaseOrderListManagerWrapper>(container);
            RegisterLazy<IGrossistFtpManager, GrossistFtpManager, GrossistFtpManagerWrapper>(container);
            RegisterLazy<IDeliveryNoteManager, DeliveryNoteManager, DeliveryNoteManagerWrapper>(container);
            RegisterLazy<IReceptionPurchaseOrderManager, ReceptionPurchaseOrderManager, ReceptionPurchaseOrderManagerWrapper>(container);
            RegisterLazy<IWholesalerProjectManager, WholesalerProjectManager, WholesalerProjectManagerWrapper>(container);
            RegisterLazy<IWholesalerStoreManager, WholesalerStoreManager, WholesalerStoreManagerWrapper>(container);
            RegisterLazy<IStoreManager, StoreManager, StoreManagerWrapper>(container);
            RegisterLazy<ITimeInputNotificationManager, TimeInputNotificationManager, TimeInputNotificationManagerWrapper>(container);
            RegisterLazy<ITimerManager, TimerManager, TimerManagerWrapper>(container);
            RegisterLazy<ISimpleTimersManager, SimpleTimersManager, SimpleTimersManagerWrapper>(container);
            RegisterLazy<ILocalAppointmentManager, LocalAppointmentManager, LocalAppointmentManagerWrapper>(container);
            RegisterLazy<IAppointmentManager, AppointmentManager, AppointmentManagerWrapper>(container);
            RegisterLazy<IAppointmentsForCalendarUpdateManager, AppointmentsForCalendarUpdateManager, AppointmentsForCalendarUpdateManagerWrapper>(container);
            RegisterLazy<IPurchaseOrderSendManager, PurchaseOrderSendManager, PurchaseOrderSendManagerWrapper>(container);
            // Like MainMenuManager, a concrete transient registration: each resolve of
            // SupplierClientFactory gives a new instance, built at once.
            container.RegisterType<SupplierClientFactory>();
            RegisterLazy<IOwnStoreManager, OwnStoreManager, OwnStoreManagerWrapper>(container);
            RegisterLazy<IDepartmentStoreManager, DepartmentStoreManager, DepartmentStoreManagerWrapper>(container);
            RegisterLazy<ISyncStoreChangeManager, SyncStoreChangeManager, SyncStoreChangeManagerWrapper>(container);
            RegisterLazy<IMaterialHelperManager, MaterialHelperManager, MaterialHelperManagerWrapper>(container);
            RegisterLazy<IDatabaseValidationManager, DatabaseValidationManager, DatabaseValidationManagerWrapper>(container);
            // The calendar service uses the same lazy wrapper scheme, so CalendarService is
            // constructed only when CalendarServiceWrapper invokes its delegate.
            RegisterLazy<ICalendarService, CalendarService, CalendarServiceWrapper>(container);
            RegisterLazy<IQuicklistManager, QuicklistManager, QuicklistManagerWrapper>(container);

            RegisterLazy<IPurchaseOrderListItemContextMenuManager, PurchaseOrderListItemContextMenuManager, PurchaseOrderListItemContextMenuManagerWrapper>(container);
            RegisterLazy<IStoreManagementMenuManager, StoreManagementMenuManager, StoreManagementMenuManagerWrapper>(container);
        }
    }
}
