/*
 * Wires the data-access layer into a Unity container: each line maps a repository interface to a
 * concrete class so that later Resolve calls, or constructors that take these interfaces, receive
 * an implementation. It uses three registration styles. RegisterType with no lifetime manager
 * builds a new object on every resolve. RegisterInstance stores an object built right here and
 * hands back that same object every time. One RegisterType with ContainerControlledLifetimeManager
 * keeps a single object created on first use. When an interface is registered more than once
 * without a name, Unity keeps the later registration, so the order of lines decides what a resolve
 * returns.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Repository;
using NorbeVio.Resource.LocalizedStrings;
using Unity;
using Unity.Lifetime;

namespace NorbeVio.Dal
{
   /// <summary>
   /// Implements IComponentRegistration with the single InitializeModule method, so a composition
   /// step can hand it a container; the class itself holds no fields or state.
   /// </summary>
   public class DataAccessRegistration : IComponentRegistration
   {
      /// <summary>
      /// Works only by mutating the passed container and returns nothing. Calling it twice on the
      /// same container re-registers every mapping, and each RegisterInstance line then constructs
      /// a fresh object that replaces the one stored before.
      /// </summary>
      public void InitializeModule(UnityContainer container)
      {
         // Transient mapping: each resolve of IOrderRepository creates a new OrderRepository.
         // Unity chooses its constructor and resolves that constructor's parameters from this same
         // container, so those dependencies must be registered before the first resolve.
         container.RegisterType<IOrderRepository, OrderRepository>();
         container.RegisterType<ISettingsRepository, SettingsRepository>();
         container.RegisterType<ISettingsLocalRepository, SettingsLocalRepository>();
         container.RegisterType<IAnsatteRepository, AnsatteRepository>();
         container.RegisterType<IInstallationListRepository, InstallationListRepository>();
         // RegisterInstance constructs OrderListViewRepository immediately with its parameterless
         // constructor, while this method runs. Unity therefore injects nothing into it, and every
         // consumer shares this one object along with any state it keeps in fields.
         container.RegisterInstance<IOrderListViewRepository>(new OrderListViewRepository());
         // Same shared-instance pattern as the line above. Every class that depends on
         // IAppointmentRepository receives this single AppointmentRepository for the life of the
         // registration.
         container.RegisterInstance<IAppointmentRepository>(new AppointmentRepository());
         container.RegisterInstance<IOrderTaskListViewRepository>(new OrderTaskListViewRepository());
         container.RegisterInstance<IHoursAndCostsRepository>(new HoursAndCostsRepository());
         container.RegisterInstance<ITimelisteRepository>(new TimelisteRepository());
         container.RegisterInstance<ITimerRepository>(new TimerRepository());
         // This instance is the first registration of IQuickListRepository. A later RegisterType
         // for the same interface near the end of the method replaces it, so resolving
         // IQuickListRepository does not return this object.
         container.RegisterInstance<IQuickListRepository>(new QuickListRepository());
         // Shared instance, built eagerly. Any exception thrown by the MaterialsRepository
         // constructor would surface here and stop the remaining registrations below from running.
         container.RegisterInstance<IMaterialsRepository>(new MaterialsRepository());
         container.RegisterInstance<IMaterialInstalledRepository>(new MaterialInstalledRepository());
         container.RegisterInstance<IPurchaseOrderRepository>(new PurchaseOrderRepository());
         container.RegisterInstance<ISalaryCodeViewRepository>(new SalaryCodeViewRepository());
         container.RegisterInstance<IFileRepository>(new FileRepository());
         container.RegisterInstance<IHoursAndCostsListViewRepository>(new HoursAndCostsListViewRepository());
         container.RegisterInstance<IFavoriteItemRepository>(new FavoriteItemRepository());
         container.RegisterInstance<ICustomerListViewRepository>(new CustomerListViewRepository());
         // This is the last RegisterInstance line. Every registration after it is a RegisterType
         // mapping, so those objects are only built when something resolves them.
         container.RegisterInstance<ICustomerListNoEquipmentsViewRepository>(new CustomerListNoEquipmentsViewRepository());
         // Transient again: a new LagerRepository is built per resolve. Two classes that each
         // depend on ILagerRepository therefore get separate objects rather than one shared one.
         container.RegisterType<ILagerRepository, LagerRepository>();
         container.RegisterType<IInstallationRepository, InstallationRepository>();
         container.RegisterType<IQuoteOrderRepository, QuoteOrderRepository>();
         container.RegisterType<IEventRepository, EventRepository>();
         container.RegisterType<IBestillingRepository, BestillingRepository>();
         container.RegisterType<ILagerendringRepository, LagerendringRepository>();
         container.RegisterType<IPakkseddelRepository, PakkseddelRepository>();
         container.RegisterType<IPakkseddelVareRepository, PakkseddelVareRepository>();

         container.RegisterType<IQuickListItemRepository, QuickListItemRepository>();
         // ContainerControlledLifetimeManager makes this the only mapping with a single lazily
         // created object. The first resolve builds one LingvoNumericResolver, and every later
         // resolve from this container returns that same object.
         container.RegisterType<ILingvoNumericResolver, LingvoNumericResolver>(new ContainerControlledLifetimeManager());
         container.RegisterType<IDescriptionRepository, DescriptionRepository>();
         // IDescriptionListViewRepository is registered again further down with the same target
         // class. The later line wins, but because both lines have the same mapping and lifetime,
         // the result is unchanged.
         container.RegisterType<IDescriptionListViewRepository, DescriptionListViewRepository>();
         container.RegisterType<IContactsRepository, ContactsRepository>();
         container.RegisterType<IDocumentRepository, DocumentRepository>();
         container.RegisterType<IChecklistRepository, ChecklistRepository>();
         container.RegisterType<IServiceTaskRepository, ServiceTaskRepository>();
         container.RegisterType<IOrderExtraFolderRepository, OrderExtraFolderRepository>();
         container.RegisterType<ICategoryRepository, CategoryRepository>();
         container.RegisterType<IOrderLockViewRepository, OrderLockViewRepository>();
         container.RegisterType<IIncomeCategoryRepository, IncomeCategoryRepository>();
         container.RegisterType<IQuoteOrderHoursAndCostsRepository, QuoteOrderHoursAndCostsRepository>();
         container.RegisterType<IMaterialListViewRepository, MaterialListViewRepository>();
         container.RegisterType<IMaterialInstalledListViewRepository, MaterialInstalledListViewRepository>();
         // Transient mapping for ILonnsArtRepository. The related view interface
         // ILonnsArtViewRepository is registered separately near the end and resolves to its own
         // class.
         container.RegisterType<ILonnsArtRepository, LonnsArtRepository>();
         container.RegisterType<IEgetLagerRepository, EgetLagerRepository>();
         container.RegisterType<IHovedLagerRepository, HovedLagerRepository>();
         container.RegisterType<IMaterialSearchPicklistViewRepository, MaterialSearchPicklistViewRepository>();
         container.RegisterType<IMaterialSearchPicklistPickerViewRepository, MaterialSearchPicklistPickerViewRepository>();
         container.RegisterType<IMaterialSearchPackagePickerViewRepository, MaterialSearchPackagePickerViewRepository>();
         container.RegisterType<IPrislisteRepository, PrislisteRepository>();
         container.RegisterType<IMateriellKategoriRepository, MateriellKategoriRepository>();
         container.RegisterType<IGrossistRepository, GrossistRepository>();
         container.RegisterType<IGrossistFtpRepository, GrossistFtpRepository>();
         container.RegisterType<IGrossistProsjektRepository, GrossistProsjektRepository>();
         container.RegisterType<IGrossistLagerRepository, GrossistLagerRepository>();
         container.RegisterType<IMaterialSearchOwnStoreViewRepository, MaterialSearchOwnStoreViewRepository>();
         container.RegisterType<IMaterialSearchDepartmentStoreViewRepository, MaterialSearchDepartmentStoreViewRepository>();
         container.RegisterType<IMaterialSearchFavouriteViewRepository, MaterialSearchFavouriteViewRepository>();
         container.RegisterType<IMaterialSearchPackageViewRepository, MaterialSearchPackageViewRepository>();
         container.RegisterType<IMaterialSearchPriceListViewRepository, MaterialSearchPriceListViewRepository>();
         container.RegisterType<IDocumentListViewRepository, DocumentListViewRepository>();
         container.RegisterType<IServerDeletesRepository, ServerDeletesRepository>();
         container.RegisterType<IAnsatteViewRepository, AnsatteViewRepository>();
         container.RegisterType<ITMSSettingsViewRepository, TMSSettingsViewRepository>();
         container.RegisterType<IChecklistListViewRepository, ChecklistListViewRepository>();
         container.RegisterType<IChecklistTypeRepository, ChecklistTypeRepository>();
         container.RegisterType<IChecklistTypeViewRepository, ChecklistTypeViewRepository>();
         container.RegisterType<IChecklistTypeWithInactiveFlagViewRepository, ChecklistTypeWithInactiveFlagViewRepository>();
         container.RegisterType<IChecklistViewRepository, ChecklistViewRepository>();
         container.RegisterType<ISluttkontrollRepository, SlutkontrollRepository>();
         container.RegisterType<IOrderServiceTaskListRepository, OrderServiceTaskListRepository>();
         container.RegisterType<IDictionaryRepository, DictionaryRepository>();
         // ITerminologyRepository is registered three times in this method, each time mapping to
         // TerminologyRepository with the default lifetime. The last of these lines is the one
         // Unity keeps, and the outcome is the same as a single registration.
         container.RegisterType<ITerminologyRepository, TerminologyRepository>();
         container.RegisterType<ICustomerRepository, CustomerRepository>();
         container.RegisterType<IContractRepository, ContractRepository>();
         container.RegisterType<IInstallationSLARepository, InstallationSLARepository>();
         // Repeats the ITerminologyRepository mapping above. It is overridden in turn by the later
         // identical line.
         container.RegisterType<ITerminologyRepository, TerminologyRepository>();
         container.RegisterType<IChecklistDefaultRepository, ChecklistDefaultRepository>();
         container.RegisterType<IReportHoursSummaryRepository, ReportHoursSummaryRepository>();
         container.RegisterType<IReportOrderSummaryRepository, ReportOrderSummaryRepository>();
         container.RegisterType<IReportTimersRepository, ReportTimersRepository>();
         // This is the final ITerminologyRepository registration, so it is the one in effect.
         // Changing the target class here alone would take effect, whereas changing only one of
         // the earlier lines would not.
         container.RegisterType<ITerminologyRepository, TerminologyRepository>();
         container.RegisterType<IFinishOrderViewRepository, FinishOrderViewRepository>();
         container.RegisterType<ITMSTimerGetRunningTimerRepository, TMSTimerGetRunningTimerRepository>();
         container.RegisterType<IBestillingVareRepository, BestillingVareRepository>();
         container.RegisterType<IPakkeRepository, PakkeRepository>();
         container.RegisterType<IPakkeVareRepository, PakkeVareRepository>();
         container.RegisterType<IPlukkvareRepository, PlukkvareRepository>();
         container.RegisterType<IPlukklisteRepository, PlukklisteRepository>();
         container.RegisterType<IOrderEventRepository, OrderEventRepository>();
         container.RegisterType<IOrderContactRepository, OrderContactRepository>();
         container.RegisterType<IReportServiceRepository, ReportServiceRepository>();
         container.RegisterType<IReportChecklistRepository, ReportChecklistRepository>();
         container.RegisterType<IEquipmentTypeRepository, EquipmentTypeRepository>();
         container.RegisterType<IOrderInstallationRepository, OrderInstallationRepository>();
         container.RegisterType<IHolidayRepository, HolidayRepository>();
         container.RegisterType<IVaregruppeRepository, VaregruppeRepository>();
         container.RegisterType<IPrisOppdRepository, PrisOppdRepository>();
         container.RegisterType<ILocalNotificationRepository, LocalNotificationRepository>();
         container.RegisterType<IOfflineDocumentRepository, OfflineDocumentRepository>();
         container.RegisterType<IPurchaseOrderListNotSentRepository, PurchaseOrderListNotSentRepository>();
         container.RegisterType<IPurchaseOrderListFinishedRepository, PurchaseOrderListFinishedRepository>();
         container.RegisterType<IPurchaseOrderListReceiveRepository, PurchaseOrderListReceiveRepository>();
         container.RegisterType<IEquipmentTypeMaterialRepository, EquipmentTypeMaterialRepository>();
         container.RegisterType<IOwnStoreItemListViewRepository, OwnStoreItemListViewRepository>();
         // ILagerViewRepository is registered again further down with the same mapping. The later
         // line is the effective one.
         container.RegisterType<ILagerViewRepository, LagerViewRepository>();
         // ISyncLagerEndringRepository also appears again further down with the same target. To
         // change how it resolves, edit the later line, because the later line takes precedence.
         container.RegisterType<ISyncLagerEndringRepository, SyncLagerEndringRepository>();
         container.RegisterType<ISyncLagerStatusRepository, SyncLagerStatusRepository>();
         container.RegisterType<IQuoteListViewRepository, QuoteListViewRepository>();
         container.RegisterType<IQuoteOrderMaterialRepository, QuoteOrderMaterialRepository>();
         container.RegisterType<IQuoteOrderTermsOfPaymentRepository, QuoteOrderTermsOfPaymentRepository>();
         // This second IDescriptionListViewRepository registration replaces the earlier identical
         // one.
         container.RegisterType<IDescriptionListViewRepository, DescriptionListViewRepository>();
         container.RegisterType<IStockSettingsRepository, StockSettingsRepository>();
         container.RegisterType<IGrossistFtpReceiveListViewRepository, GrossistFtpReceiveListViewRepository>();
         container.RegisterType<IGrossistWebServiceListViewRepository, GrossistWebServiceListViewRepository>();
         container.RegisterType<IMottakRepository, MottakRepository>();
         container.RegisterType<IPurchaseOrderShoppingCartRepository, PurchaseOrderShoppingCartRepository>();
         container.RegisterType<ISyncBestillingRepository, SyncBestillingRepository>();
         container.RegisterType<ISyncBestillingVareRepository, SyncBestillingVareRepository>();
         // This is the effective registration for ISyncLagerEndringRepository, because it comes
         // after the first one.
         container.RegisterType<ISyncLagerEndringRepository, SyncLagerEndringRepository>();
         container.RegisterType<ISyncMottakRepository, SyncMottakRepository>();
         container.RegisterType<ISyncMottakVareRepository, SyncMottakVareRepository>();
         // This is the effective registration for ILagerViewRepository; it supersedes the earlier
         // line with the same mapping.
         container.RegisterType<ILagerViewRepository, LagerViewRepository>();
         container.RegisterType<IPurchaseOrderItemsListRepository, PurchaseOrderItemsListRepository>();
         container.RegisterType<IPurchaseOrderItemsListStoreRepository, PurchaseOrderItemsListStoreRepository>();
         container.RegisterType<IMaterialSearchOrderViewRepository, MaterialSearchOrderViewRepository>();
         container.RegisterType<IReceptionPackingListItemRepository, ReceptionPackingListItemRepository>();
         container.RegisterType<IReceptionPurchaseOrderItemsRepository, ReceptionPurchaseOrderItemsRepository>();
         container.RegisterType<IOwnStoreCreatePurchaseOrderViewRepository, OwnStoreCreatePurchaseOrderViewRepository>();
         container.RegisterType<IReportMultipleDevicesRepository, ReportMultipleDevicesRepository>();
         container.RegisterType<ILocalAppointmentRepository, LocalAppointmentRepository>();
         container.RegisterType<IAppointmentsForCalendarUpdateViewRepository, AppointmentsForCalendarUpdateViewRepository>();
         container.RegisterType<IReportQuoteSummaryRepository, ReportQuoteSummaryRepository>();
         container.RegisterType<ITimeInputNotificationRepository, TimeInputNotificationRepository>();
         container.RegisterType<ITMSTimerDayDurationsViewRepository, TMSTimerDayDurationsViewRepository>();
         container.RegisterType<ITMSAvailableTimersViewRepository, TMSAvailableTimersViewRepository>();
         container.RegisterType<ITimerEventRepository, TimerEventRepository>();
         container.RegisterType<ILonnsArtViewRepository, LonnsArtViewRepository>();
         container.RegisterType<ISignLaterListRepository, SignLaterListRepository>();
         // This RegisterType replaces the earlier RegisterInstance of IQuickListRepository.
         // Resolving the interface now yields a new QuickListRepository on each call instead of
         // the object constructed above. Removing this line would bring back the single shared
         // instance.
         container.RegisterType<IQuickListRepository, QuickListRepository>();
         // IQuickListItemViewRepository and IQuickListViewRepository are transient mappings
         // independent of IQuickListRepository. Each resolve creates its own object.
         container.RegisterType<IQuickListItemViewRepository, QuickListItemViewRepository>();
         container.RegisterType<IQuickListViewRepository, QuickListViewRepository>();
         container.RegisterType<IEquipmentCommentRepository, EquipmentCommentRepository>();
         container.RegisterType<IEquipmentCommentLastSyncRepository, EquipmentCommentLastSyncRepository>();
         // This is the last registration. When adding a repository, check whether its interface
         // already appears above, because whichever registration comes later in this method
         // determines what resolves.
         container.RegisterType<IEquipmentCommentListViewRepository, EquipmentCommentListViewRepository>();

      }
   }
}
