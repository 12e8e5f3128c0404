/*
 * Serves as the business layer for work orders: it lists and searches orders, builds and saves the
 * order edit model, checks the various order locks, activates orders and records their real start,
 * and deletes an order with its linked data. List queries all start from a cached copy of the
 * order list view, then pass through picker-mode filtering, rush filtering, per-word search
 * predicates, a category filter and an order-type predicate before sorting and mapping to list
 * item models. The single-order model and the list view are held in one cache shared by every
 * instance. Each cache entry is stored with a state taken from a collector that watches the tables
 * it depends on. Date changes to an order ripple into its appointments, the calendar service and,
 * for some paths, a background sync started through the supplied sync helper. Deletion asks for
 * user confirmation in a fixed order and then removes child records repository by repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Resource.LocalizedStrings;

// ReSharper disable once CheckNamespace
namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Implements the order manager interface on top of the invalidating manager base; almost every
    /// public method is a thin rule around one or more repositories, so the rules live in the
    /// branching here rather than in the data layer.
    /// </summary>
    public class OrderManager : InvalidatingManagerBase, IOrderManager
    {
        private readonly ISettingsManager _settingsManager;
        private readonly IContactsRepository _contactsRepository;
        private readonly IOrderExtraFolderRepository _orderExtraFolderRepository;
        private ICategoryRepository _categoryRepo;
        private IOrderRepository _orderRepository;
        private IOrderLockViewRepository _orderLockRepository;
        private IOrderListViewRepository _orderListViewRepository;
        private IAppointmentRepository _myTasksRepo;
        private readonly IAnsatteRepository _employeeRepository;
        private readonly IBestillingRepository _bestillingRepo;
        private readonly IBestillingVareRepository _bestillingVareRepo;
        private readonly IDescriptionRepository _descriptionRepository;
        private readonly IChecklistRepository _checklistRepository;
        private readonly IMaterialsRepository _materielRepository;
        private readonly IHoursAndCostsRepository _hoursAndCostRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly ITimelisteRepository _timelisteRepository;
        private readonly IPlukklisteRepository _plukklisteRepository;
        private readonly IPlukkvareRepository _plukkVareRepository;
        private readonly IFileRepository _fileRepository;
        private readonly IOrderEventRepository _orderEventRepository;
        private readonly IServiceTaskRepository _serviceTaskRepository;
        private readonly IInstallationRepository _installationRepository;
        private readonly IStoreUpdateManager _storeUpdateManager;
        private readonly IMyTaskManager _myTaskManager;
        private readonly ICalendarService _calendarService;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly IAppointmentManager _appointmentManager;

        /// <summary>
        /// Full-text predicate shared by the "search all" button; it is built once in the
        /// constructor because it needs the settings manager to choose which date columns to
        /// search.
        /// </summary>
        private readonly Func<VOrderList, string, int, bool> _predicateSearchAll;
        /// <summary>
        /// Static, so the cached order model and order list view are shared across every
        /// OrderManager instance rather than per instance.
        /// </summary>
        private static ICache _cache = new ConcurrentMemoryCache();
        /// <summary>
        /// Tracks the order and employee tables; its state is stored with the cached single-order
        /// model, because that model embeds participant names read from the employee table.
        /// </summary>
        private static MultipleTableChangeCollector _orderEmployeeTableChangeCollector = new MultipleTableChangeCollector(new[] { "Ordre", "Ansatte" });
        /// <summary>
        /// Tracks every table the order list view draws on; its state is stored with the cached
        /// list so that a change in any of these tables can be told apart from the state the list
        /// was built under.
        /// </summary>
        private static MultipleTableChangeCollector _orderListViewTableChangeCollector = new MultipleTableChangeCollector(new[] { "Ordre", "OrderViaSMS", "Kategori", "Installation", "OrderExtraFolder", "Beskrivelse", "Bestilling" });

        /// <summary>
        /// Only stores the injected collaborators and builds the search-all predicate; no
        /// repository is touched here, so construction has no data access cost.
        /// </summary>
        public OrderManager(ISettingsManager settingsManager, ICategoryRepository categoryRepo, IOrderRepository orderRepository,
            IOrderLockViewRepository orderLockRepository, IOrderListViewRepository orderListViewRepository, IAnsatteRepository employeeRepository,
            IAppointmentRepository myTasksRepository, IBestillingRepository bestillingRepo, IBestillingVareRepository bestillingVareRepo,
            IDescriptionRepository descriptionRepository, IChecklistRepository checklistRepository, IMaterialsRepository materielRepository,
            IHoursAndCostsRepository hoursAndCostRepository, IDocumentRepository documentRepository, ITimelisteRepository timelisteRepository,
            IPlukklisteRepository plukklisteRepository, IPlukkvareRepository plukkVareRepository, IFileRepository fileRepository,
            IOrderEventRepository orderEventRepository, IServiceTaskRepository serviceTaskRepository, IContactsRepository contactsRepository,
            IInstallationRepository installationRepository, IStoreUpdateManager storeUpdateManager, IOrderExtraFolderRepository orderExtraFolderRepository,
            IMyTaskManager myTaskManager, ICalendarService calendarService, ISharedPreferences sharedPreferences, IAppointmentManager appointmentManager)
        {
            _settingsManager = settingsManager;
            _categoryRepo = categoryRepo;
            _orderRepository = orderRepository;
            _orderLockRepository = orderLockRepository;
            _orderListViewRepository = orderListViewRepository;
            _myTasksRepo = myTasksRepository;
            _employeeRepository = employeeRepository;
            _bestillingRepo = bestillingRepo;
            _bestillingVareRepo = bestillingVareRepo;
            _descriptionRepository = descriptionRepository;
            _checklistRepository = checklistRepository;
            _materielRepository = materielRepository;
            _hoursAndCostRepository = hoursAndCostRepository;
            _documentRepository = documentRepository;
            _timelisteRepository = timelisteRepository;
            _plukklisteRepository = plukklisteRepository;
            _plukkVareRepository = plukkVareRepository;
            _fileRepository = fileRepository;
            _contactsRepository = contactsRepository;
            _orderEventRepository = orderEventRepository;
            _serviceTaskRepository = serviceTaskRepository;
            _installationRepository = installationRepository;
            _storeUpdateManager = storeUpdateManager;
            _orderExtraFolderRepository = orderExtraFolderRepository;
            _myTaskManager = myTaskManager;
            _calendarService = calendarService;
            _sharedPreferences = sharedPreferences;
            _appointmentManager = appointmentManager;

            // Matches when the text occurs in any listed column or equals the numeric id. The two
            // date comparisons read the local settings on every call: with slack dates enabled the
            // pre and post slack dates are searched, otherwise the start and finish dates. For
            // example, with the setting off, "12" matches an order whose start or finish date text
            // contains "12".
            _predicateSearchAll = (l, searchText, intSearchText) =>
            {
                if (l.Ordrenummer.ContainsOrdinal(searchText) || l.OrderName.ContainsOrdinal(searchText) || l.IdOrdre == intSearchText ||
                    l.Rekvisisjon.ContainsOrdinal(searchText) || l.PriorityID.ContainsOrdinal(searchText) || l.KundeNavn.ContainsOrdinal(searchText) ||
                    l.SortAddress1.ContainsOrdinal(searchText) || l.IdBaksystem.ContainsOrdinal(searchText) || l.InstallationName.ContainsOrdinal(searchText) ||
                    (_settingsManager.GetSettingsLocal().OrderListDisplaySlackDates ? l.PreSlackDate.ContainsOrdinal(searchText) : l.StartDato.ContainsOrdinal(searchText)) ||
                    (_settingsManager.GetSettingsLocal().OrderListDisplaySlackDates ? l.PostSlackDate.ContainsOrdinal(searchText) : l.FerdigDato.ContainsOrdinal(searchText)))
                {
                    return true;
                }

                return false;
            };
        }

        /// <summary>
        /// Builds the filter for one search word according to the selected search bar button; it
        /// returns null when the word is empty, no button is selected, or the button has no case,
        /// and callers skip a null predicate so nothing is filtered.
        /// </summary>
        private Func<VOrderList, bool> GetSearchPredicate(string searchText, ListSearchFilterBarSelectedButton? selectedSearchButton)
        {
            Func<VOrderList, bool> predicate = null;
            // Stays 0 whenever the word is not a number, so the id comparison in the predicates
            // then matches only an order whose id is 0.
            int intSearchText = 0;
            if (!string.IsNullOrEmpty(searchText))
            {
                if (selectedSearchButton.HasValue)
                {
                    switch (selectedSearchButton.Value)
                    {
                        case ListSearchFilterBarSelectedButton.Button1:
                            // Button1 searches order identity fields: order number, numeric id,
                            // requisition, priority id and order name.
                            int.TryParse(searchText, out intSearchText);
                            predicate = l =>
                                l.Ordrenummer.ContainsOrdinal(searchText) || l.IdOrdre == intSearchText || l.Rekvisisjon.ContainsOrdinal(searchText) || l.PriorityID.ContainsOrdinal(searchText) ||
                                l.OrderName.ContainsOrdinal(searchText);
                            break;
                        case ListSearchFilterBarSelectedButton.Button2:
                            predicate = l => l.KundeNavn.ContainsOrdinal(searchText);
                            break;
                        case ListSearchFilterBarSelectedButton.Button3:
                            predicate = l => l.SortAddress1.ContainsOrdinal(searchText);
                            break;
                        case ListSearchFilterBarSelectedButton.Button4:
                            // The installation search runs here, once, when the predicate is
                            // created, not on each row; the predicate then only tests membership
                            // in the returned ids.
                            var ids = _orderRepository.SearchOrdersByInstallation(searchText);
                            predicate = l => ids.Contains(l.IdOrdre);
                            break;
                        case ListSearchFilterBarSelectedButton.Button5:
                            int.TryParse(searchText, out intSearchText);
                            predicate = l => _predicateSearchAll(l, searchText, intSearchText);
                            // With the service module licence, the search-all predicate is widened
                            // so that an order also matches when the repository finds the word
                            // through its installation, in addition to the column checks.
                            if (_settingsManager.GetSettings().ServiceModuleLicense)
                            {
                                var idsByInstallation = _orderRepository.SearchOrdersByInstallation(searchText);
                                predicate = l => _predicateSearchAll(l, searchText, intSearchText) || idsByInstallation.Contains(l.IdOrdre);
                            }

                            break;
                    }
                }
            }

            return predicate;
        }

        /// <summary>
        /// Looks up one row of the order list view by id and maps it with the same builder that the
        /// order list uses, so a single refreshed row has the same shape as a list row.
        /// </summary>
        public OrderListItemModel GetOrderListItemModel(int orderId)
        {
            var orderView = _orderListViewRepository.FindById(orderId);
            return BuildOrderListItemModel(orderView);
        }

        /// <summary>
        /// Removes duplicate contacts: rows are sorted by Role descending, grouped by name, phone,
        /// mobile and email, and the first of each group is kept, so when the same person appears
        /// twice the entry with the highest Role wins. Groups come out in first-seen order, so the
        /// result stays ordered by Role descending.
        /// </summary>
        private List<ContactModel> GetOrderContactsGeneric(Func<List<VOrderContacts>> methodToGetContacts)
        {
            var orderModels = methodToGetContacts()
                .OrderByDescending(element => element.Role)
                .GroupBy(element => new {element.Name, element.Telephone, element.Mobile, element.Email})
                .Select(g => g.First())
                .Select((VOrderContacts vContact) => new ContactModel(vContact))
                .ToList();
            return orderModels;
        }

        /// <summary>
        /// Same de-duplication as for an order, applied to the contacts the repository links to a
        /// customer.
        /// </summary>
        public List<ContactModel> GetOrderContactsLinkedToCustomer(int customerId)
        {
            return GetOrderContactsGeneric(() => _contactsRepository.GetOrderContactsLinkedToCustomer(customerId));
        }

        public List<ContactModel> GetOrderContacts(int orderId)
        {
            return GetOrderContactsGeneric(() => _contactsRepository.GetOrderContacts(orderId));
        }

        /// <summary>
        /// Returns a deferred sequence: filtering by search words, category and type, and the
        /// mapping to list item models, run when the caller enumerates it. Picker-mode filtering
        /// and the installation searches run during this call. Every search word must match (each
        /// adds its own Where), and the result is sorted by at most two keys.
        /// </summary>
        public IEnumerable<OrderListItemModel> GetOrderList(bool pickerMode, OrdersListFilterType orderType, SortingInfo sortingInfo, OrderListSearchInfo searchInfo, bool isRushMode,
            bool showOnlyFromCalendar)
        {
            // Works on a fresh list copied from the cached view, so filtering here never alters
            // the cached list itself.
            var allOrderListView = GetAllOrderListView();
            List<OrderByExpression<VOrderList>> orderByExpressions = new List<OrderByExpression<VOrderList>>();
            // Any sorting order other than Ascending is treated as descending.
            bool isAscending = SortingOrder.Ascending.Equals(sortingInfo.SortingOrder);
            // Most sort fields are preceded by RushOrder sorted descending, which puts rush orders
            // before the rest; the start, finish and slack date sorts have no rush key, so rush
            // orders mix in by date there.
            switch (sortingInfo.SortingId)
            {
                case SortingFieldId.OrderList_Priority:
                    // The false flag means descending; with a bool key, true sorts after false, so
                    // descending puts rush orders first.
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.PrioritySetting, isAscending));
                    break;
                case SortingFieldId.OrderList_OrderNumber:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.SortOrderNumber, isAscending));
                    break;
                case SortingFieldId.OrderList_OrderName:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.OrderName, isAscending));
                    break;
                case SortingFieldId.OrderList_CustomerName:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.KundeNavn, isAscending));
                    break;
                // Date sorts use a single key, so the second-key branch below is skipped for them.
                case SortingFieldId.OrderList_StartDate:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.StartDato, isAscending));
                    break;
                case SortingFieldId.OrderList_FinishDate:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.FerdigDato, isAscending));
                    break;
                case SortingFieldId.OrderList_WorkLocation:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    // The local postal-code-first setting picks which of the two sort address
                    // columns orders the work location sort.
                    orderByExpressions.Add(_settingsManager.GetSettingsLocal().VisPostnrForst
                        ? new OrderByExpression<VOrderList>(o => o.SortAddress2, isAscending)
                        : new OrderByExpression<VOrderList>(o => o.SortAddress1, isAscending));
                    break;
                case SortingFieldId.OrderList_ReceivedDate:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.RushOrder, false));
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.OrdreDato, isAscending));
                    break;
                case SortingFieldId.OrderList_PreSlackDate:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.PreSlackDate, isAscending));
                    break;
                case SortingFieldId.OrderList_PostSlackDate:
                    orderByExpressions.Add(new OrderByExpression<VOrderList>(o => o.PostSlackDate, isAscending));
                    break;
            }

            Expression<Func<VOrderList, bool>> predicate = null;

            var query = allOrderListView;
            // Picker mode narrows the list to orders that can still be worked on and are not
            // locked; see the filter method for the exact conditions.
            if (pickerMode)
            {
                query = FilterOrdersForPickerMode(query, showOnlyFromCalendar);
            }

            // Rush mode keeps only rush orders, applied before search so the search runs on the
            // smaller set.
            if (isRushMode)
            {
                query = query.Where(o => o.RushOrder);
            }

            if (searchInfo != null)
            {
                if (!string.IsNullOrEmpty(searchInfo.SearchText))
                {
                    // Splitting on an empty separator array splits on white space and drops empty
                    // entries, so "Main 12" becomes two words whose predicates are chained, and a
                    // row must match both.
                    foreach (var searchWord in searchInfo.SearchText.Split(new char[0], StringSplitOptions.RemoveEmptyEntries))
                    {
                        var extraPredicate = GetSearchPredicate(searchWord, searchInfo.SelectedSearchButton);
                        if (extraPredicate != null)
                        {
                            query = query.Where(extraPredicate);
                        }
                    }
                }

                // A category of 0 means no category filter.
                if (searchInfo.CategorySelected != 0)
                {
                    query = query.Where(l => l.OrdreKategori == searchInfo.CategorySelected);
                }
            }

            // The type predicate is applied last, after all search filters. The five known filter
            // types are handled; any other value yields a null expression from the builder.
            predicate = BuildWhereForFilterType(orderType);
            query = query.Where(predicate.Compile());


            var orderedQuery = query;
            // Only the first two sort expressions are used; the list never holds more than two
            // here, and an unknown sorting id leaves it empty, so the filtered sequence keeps its
            // view order.
            if (orderByExpressions != null && orderByExpressions.Any())
            {
                var orderExpression = orderByExpressions.First();
                // Null when there is a single key, which selects the one-key OrderBy branch.
                var orderExpression2 = orderByExpressions.Count() > 1 ? orderByExpressions.Skip(1).First() : null;
                if (orderExpression2 == null)
                {
                    orderedQuery = (orderExpression.Ascending)
                        ? orderedQuery.OrderBy(orderExpression.Expression.Compile())
                        : orderedQuery.OrderByDescending(orderExpression.Expression.Compile());
                }
                else
                {
                    orderedQuery = (orderExpression.Ascending)
                        ? (orderExpression2.Ascending
                            ? orderedQuery.OrderBy(orderExpression.Expression.Compile()).ThenBy(orderExpression2.Expression.Compile())
                            : orderedQuery.OrderBy(orderExpression.Expression.Compile()).ThenByDescending(orderExpression2.Expression.Compile()))
                        : (orderExpression2.Ascending
                            ? orderedQuery.OrderByDescending(orderExpression.Expression.Compile()).ThenBy(orderExpression2.Expression.Compile())
                            : orderedQuery.OrderByDescending(orderExpression.Expression.Compile()).ThenByDescending(orderExpression2.Expression.Compile()));
                }
            }


            // Mapping is deferred, so each enumeration of the result builds new item models.
            return orderedQuery.Select(BuildOrderListItemModel);
        }

        /// <summary>
        /// Copies list-view columns into the list item model one to one. The IsActive flag is
        /// derived by comparing the read marker with the Active value; the installation status
        /// integer is cast to the enum, and the work place and work location address both come from
        /// the same column.
        /// </summary>
        private OrderListItemModel BuildOrderListItemModel(VOrderList orderList)
        {
            return new OrderListItemModel
            {
                Id = orderList.IdOrdre,
                Requisition = orderList.Rekvisisjon,
                OrderDescriptionLine = orderList.OrderDescriptionLine,
                CustomerName = orderList.KundeNavn,
                RouteSequence = orderList.RuteSekvens,
                PrioritySetting = orderList.PrioritySetting,
                ReceivedDate = orderList.ReceivedDate,
                SignatureDateUser = orderList.SignatureDateUser,
                SignatureDateCustomer = orderList.SignatureDateCustomer,
                KundeSignaturNoneReason = orderList.KundeSignaturNoneReason,
                OrderNumber = orderList.Ordrenummer,
                State = orderList.Tilstand,
                InstallationName = orderList.InstallationName,
                PriorityID = orderList.PriorityID,
                BackofficeId = orderList.IdBaksystem,
                InstallationID = orderList.ID_Installation,
                OrderName = orderList.OrderName,
                RushOrder = orderList.RushOrder,
                InstallationEquipmentType = orderList.Installation_EquipmentType,
                InstallationOrigin = orderList.InstallationOrigin,
                Type = orderList.OrdreType,
                Message = orderList.Melding,
                PreSlackDate = orderList.PreSlackDateTime,
                PostSlackDate = orderList.PostSlackDateTime,
                StartDate = orderList.StartDate,
                FinishDate = orderList.FinishDate,
                IsActive = orderList.Lest == (int) OrderIsActive.Active,
                WorkLocationAddress = orderList.Arbeidssted,
                WorkLocationName = orderList.ArbAdresseNavn,
                WorkLocationStreet = orderList.ArbGateNummer,
                WorkLocationAddress2 = orderList.ArbAdresse2,
                WorkLocationAddress3 = orderList.ArbAdresse3,
                WorkLocationAddress4 = orderList.ArbAdresse4,
                WorkLocationPostalCode = orderList.ArbPostnr,
                WorkLocationTown = orderList.ArbPoststed,
                WorkLocationCountry = orderList.ArbLand,
                IsMainParticipant = orderList.Hovedeier,
                Elementer = orderList.Elementer,
                IsFree = orderList.Ledig,
                ShowInCalendar = orderList.ShowIncalendar,
                FinishedNotSigned = orderList.FinishedNotSigned,
                InstallationStatus = (InstallationStatus) orderList.InstallationStatus,
                OrderCategory = orderList.OrdreKategori,
                Extra1Category = orderList.OrdreKategori_0,
                Extra2Category = orderList.OrdreKategori_999,
                MainOrder = orderList.Hovedordre,
                Latitude = orderList.ArbLatitude,
                Longitude = orderList.ArbLongitude,
                WorkPlace = orderList.Arbeidssted,
                OrderInExtraFolder = orderList.OrderInExtraFolder,
                InternalOrder = orderList.InternalOrder,
                SortOrderNumber = orderList.SortOrderNumber,
                SortAddress1 = orderList.SortAddress1,
                SortAddress2 = orderList.SortAddress2,
                Phone1 = orderList.Telefon1,
                Phone2 = orderList.Telefon2,
                SmsOrder = orderList.SmsOrder,
            };
        }

        /// <summary>
        /// Eager filter: it walks the whole input and returns a new list. An order is kept only if
        /// it is not free, not an SMS order, not in one of the four finished states, not rejected,
        /// not finished-but-unsigned, not locked, and, when showOnlyFromCalendar is set, shown in
        /// the calendar.
        /// </summary>
        private IEnumerable<VOrderList> FilterOrdersForPickerMode(IEnumerable<VOrderList> query, bool showOnlyFromCalendar)
        {
            // All lock rows are read once into an array so the per-order lookup below does not
            // query the repository for each order.
            var allOrderLocks = _orderLockRepository.Get(null).ToArray();

            List<VOrderList> availableOrders = new List<VOrderList>();
            foreach (var order in query)
            {
                // The finished states checked here are the same four that IsOrderFinished uses, so
                // changes to the meaning of finished must be made in both places.
                if (!order.Ledig && !order.SmsOrder && !(order.Tilstand is OrderStatus.OrderStatusNewNoNumberFinished or OrderStatus.OrderStatusNewNumberFinished or OrderStatus.OrderStatusFinishedTA or OrderStatus.OrderStatusFinishedEM) && order.Tilstand != OrderStatus.Rejected
                    && !order.FinishedNotSigned)
                {
                    var lockInfo = allOrderLocks.FirstOrDefault(l => l.IdOrdre == order.IdOrdre);
                    if (!IsOrderLocked(lockInfo))
                    {
                        // When showOnlyFromCalendar is false, every remaining order passes; when
                        // true, only orders flagged to show in the calendar pass.
                        if (!showOnlyFromCalendar || order.ShowIncalendar)
                        {
                            availableOrders.Add(order);
                        }
                    }
                }
            }

            query = availableOrders;

            return query;
        }

        /// <summary>
        /// Id 0 short-circuits to null without touching the repository; callers use this both for
        /// "no order" and for unsaved models.
        /// </summary>
        public Ordre GetOrder(int orderId)
        {
            // SaveOrderModel treats id 0 as a new order, so 0 is never a stored order id from this
            // method's point of view.
            if (orderId == 0)
            {
                return null;
            }

            return _orderRepository.GetOrder(orderId);
        }

        public Ordre GetOrderByOrderNumber(string orderNumber)
        {
            return _orderRepository.GetOrderByOrderNumber(orderNumber);
        }

        /// <summary>
        /// Keeps at most one order model in the cache, under a single fixed key. A request for
        /// another id rebuilds the model and replaces the cached one, so alternating between two
        /// orders rebuilds on every call. The stopwatch calls only time the steps and do not affect
        /// the result.
        /// </summary>
        public OrderModel GetOrderModel(int orderId)
        {
            var watch = StopWatchHelper.Start();
            // The read passes the current order and employee table state, the same kind of state
            // the write stores with the entry, so the cached model is tied to those tables as they
            // were when it was stored.
            var result = _cache.GetObject<OrderModel>("GetOrderModel", _orderEmployeeTableChangeCollector.GetState());
            StopWatchHelper.Stop(watch);

            // A cached model for another order is treated like a miss.
            if (result == null || result.Id != orderId)
            {
                var watch2 = StopWatchHelper.Start();
                var order = _orderRepository.GetOrder(orderId);
                result = order == null ? null : BuildModel(order);
                StopWatchHelper.Stop(watch2);

                var watch3 = StopWatchHelper.Start();
                // A null result, for a missing order, is cached as well; the next call sees null
                // and reloads.
                _cache.SetObjectAsStrongReference("GetOrderModel", result, _orderEmployeeTableChangeCollector.GetState());
                StopWatchHelper.Stop(watch3);
            }

            return result;
        }

        public OrderModel GetOrderModelByOrderNumber(string orderNumber)
        {
            var order = _orderRepository.GetOrderByOrderNumber(orderNumber);
            return order == null ? null : BuildModel(order);
        }

        /// <summary>
        /// Unlike IsOrderLocked, this only considers the free-order lock and the events lock;
        /// checklist and customer signature locks do not block viewing. No lock row means not
        /// locked.
        /// </summary>
        public bool IsOrderLockedForView(int orderId)
        {
            var lockInfo = _orderLockRepository.FirstOrDefault(o => o.IdOrdre == orderId);
            if (lockInfo == null)
            {
                return false;
            }

            // The events lock can only be true for negative order ids; see IsEventsLock.
            return lockInfo.FreeOrderLock || IsEventsLock(orderId);
        }

        /// <summary>
        /// Uses the full lock rule in the private overload: checklist, customer signature, free
        /// order, events lock, or a forced logout.
        /// </summary>
        public bool IsOrderLocked(int orderId)
        {
            var lockInfo = GetLockInfoForOrder(orderId);
            return IsOrderLocked(lockInfo);
        }

        /// <summary>
        /// Only negative order ids can be events-locked: the order's category is looked up and the
        /// lock holds when that category has events. Positive or zero ids, a missing order, or a
        /// missing category return false.
        /// </summary>
        public bool IsEventsLock(int orderId)
        {
            if (orderId < 0)
            {
                var order = GetOrder(orderId);
                if (order != null)
                {
                    var category = _categoryRepo.Get(c => c.ID_Kategori == order.OrdreKategori).FirstOrDefault();
                    if (category != null && category.CategoryHasEvents)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A missing lock row means not locked, and then the forced-logout flag is not consulted at
        /// all; with a lock row present, a forced logout locks every order.
        /// </summary>
        private bool IsOrderLocked(VOrderLock lockInfo)
        {
            if (lockInfo == null)
            {
                return false;
            }

            if (lockInfo.CheckListLock || lockInfo.CustomerSignatureLock || lockInfo.FreeOrderLock || IsEventsLock(lockInfo.IdOrdre) || _sharedPreferences.IsForcefullyLoggedOut)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports only the edit lock flag; false when the order has no lock row.
        /// </summary>
        public bool OrderHasEditLock(int orderId)
        {
            var lockInfo = GetLockInfoForOrder(orderId);
            if (lockInfo == null)
            {
                return false;
            }

            return lockInfo.EditLock;
        }

        /// <summary>
        /// Same rule as the view check: the free-order lock or the events lock, and false when
        /// there is no lock row.
        /// </summary>
        public bool OrderHasFreeLock(int orderId)
        {
            var lockInfo = GetLockInfoForOrder(orderId);
            if (lockInfo == null)
            {
                return false;
            }
            else
            {
                return lockInfo.FreeOrderLock || IsEventsLock(orderId);
            }
        }

        /// <summary>
        /// Reports only the checklist lock flag; false when the order has no lock row.
        /// </summary>
        public bool OrderHasChecklistLock(int orderId)
        {
            var lockInfo = GetLockInfoForOrder(orderId);
            if (lockInfo == null)
            {
                return false;
            }

            return lockInfo.CheckListLock;
        }

        /// <summary>
        /// Returns null when the order has no lock row, which all callers treat as unlocked.
        /// </summary>
        private VOrderLock GetLockInfoForOrder(int orderId)
        {
            return _orderLockRepository.FirstOrDefault(order => order.IdOrdre == orderId);
        }

        /// <summary>
        /// Returns the filter tabs that would show at least one order, testing the five types in a
        /// fixed order against the cached list (picker-filtered when requested). All appears
        /// whenever there is at least one order; an empty list yields an empty array.
        /// </summary>
        public OrdersListFilterType[] GetAvailableOrderFilterTypes(bool pickerMode, bool showOnlyFromCalendar)
        {
            var allOrderListView = GetAllOrderListView().ToArray();
            if (pickerMode)
            {
                // The same picker filter as the order list, so the offered tabs match what the
                // picker will show.
                allOrderListView = FilterOrdersForPickerMode(allOrderListView, showOnlyFromCalendar).ToArray();
            }

            List<OrdersListFilterType> result = new List<OrdersListFilterType>();
            // This fixed array also sets the order of the returned types.
            foreach (var filterType in new OrdersListFilterType[]
            {
                OrdersListFilterType.Regular,
                OrdersListFilterType.Free,
                OrdersListFilterType.Internal,
                OrdersListFilterType.Favourites,
                OrdersListFilterType.All,
            })
            {
                var predicate = BuildWhereForFilterType(filterType).Compile();
                if (allOrderListView.Any(predicate))
                {
                    result.Add(filterType);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Same tab check, but only over orders whose ids appear in the given models, so the tabs
        /// reflect a history list the caller already has.
        /// </summary>
        public OrdersListFilterType[] GetAvailableHistoricalOrderFilterTypes(List<OrderListItemModel> models)
        {
            var ids = models.Select(x => x.Id);

            // ids is a deferred projection, so the Contains test re-walks the models for each view
            // row while Any is evaluated.
            var allOrderListView = GetAllOrderListView().Where(x => ids.Contains(x.IdOrdre));

            List<OrdersListFilterType> result = new List<OrdersListFilterType>();
            foreach (var filterType in new OrdersListFilterType[]
            {
                OrdersListFilterType.Regular,
                OrdersListFilterType.Free,
                OrdersListFilterType.Internal,
                OrdersListFilterType.Favourites,
                OrdersListFilterType.All,
            })
            {
                var predicate = BuildWhereForFilterType(filterType).Compile();
                if (allOrderListView.Any(predicate))
                {
                    result.Add(filterType);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Translates a list filter type into a predicate on view rows. Free wins over internal (an
        /// internal free order counts as Free), and an order in the extra folder appears only under
        /// Favourites and All. Types other than these five return null. The history-mode model
        /// predicate mirrors these rules and must be kept in step.
        /// </summary>
        private static Expression<Func<VOrderList, bool>> BuildWhereForFilterType(OrdersListFilterType filterType)
        {
            Expression<Func<VOrderList, bool>> predicate = null;
            if (filterType == OrdersListFilterType.Regular)
            {
                predicate = o => !o.Ledig && !o.InternalOrder && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Free)
            {
                predicate = o => o.Ledig && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Internal)
            {
                predicate = o => o.InternalOrder && !o.Ledig && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Favourites)
            {
                predicate = o => o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.All)
            {
                predicate = o => true;
            }

            return predicate;
        }

        /// <summary>
        /// Loads the full order list view once per state of the tracked tables and stores it in the
        /// shared cache. A null read, when nothing usable is cached, reloads every row from the
        /// repository and stores it with the current state.
        /// </summary>
        private IEnumerable<VOrderList> GetAllOrderListView()
        {
            var orderListViewList = _cache.GetObject<List<VOrderList>>("GetAllOrderListView", _orderListViewTableChangeCollector.GetState());
            if (orderListViewList == null)
            {
                orderListViewList = _orderListViewRepository.Get(null).ToList();
                _cache.SetObjectAsStrongReference("GetAllOrderListView", orderListViewList, _orderListViewTableChangeCollector.GetState());
            }

            // Returns a new List each time so callers cannot reorder or shrink the cached list;
            // the row objects themselves are shared with the cache.
            return orderListViewList.ToList();
        }

        /// <summary>
        /// Writes the entity straight to the repository without the null-to-empty normalisation and
        /// appointment updates that SaveOrderModel performs; it is still called internally by the
        /// delete path.
        /// </summary>
        [Obsolete("Use SaveOrderModel method instead.")]
        public void Update(Ordre order)
        {
            _orderRepository.Update(order);
        }

        /// <summary>
        /// These five methods pass straight through to the order or extra folder repository; the
        /// extra folder pair sets and clears the order's favourites status that the filter types
        /// read.
        /// </summary>
        public void MarkOrderAsChanged(int orderId)
        {
            _orderRepository.MarkOrderAsChanged(orderId);
        }

        public void MarkOrderAsFinished(int orderId)
        {
            _orderRepository.MarkOrderAsFinished(orderId);
        }

        public void MarOrderAsFoldered(int orderId)
        {
            _orderExtraFolderRepository.MarOrderAsFoldered(orderId);
        }

        public void MarkOrderAsUnFoldered(int orderId)
        {
            _orderExtraFolderRepository.MarkOrderAsUnFoldered(orderId);
        }

        /// <summary>
        /// Prefers the back-office id when it is non-empty; otherwise shows the absolute value of
        /// the local id, so order -15 without a back-office id is shown as "15".
        /// </summary>
        public string GetFormattedOrderId(int orderId)
        {
            var idBaksystem = _orderRepository.GetIdBaksystem(orderId);
            var displayableOrderId = Math.Abs(orderId);
            if (!string.IsNullOrEmpty(idBaksystem))
            {
                return idBaksystem;
            }

            return displayableOrderId.ToString();
        }

        /// <summary>
        /// Records when work on an order really started and lets the planned dates follow it.
        /// Unless the reset-to-original-workday sync flag is set, the planned start becomes the
        /// real date and a finish date that would fall before it is shifted to keep the planned
        /// duration. With the resource plan right, tasks are updated, the calendar refreshed, and
        /// an active task triggers a change mark and a background status sync. The order is
        /// activated last.
        /// </summary>
        public async Task SetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, DateTime realDate, ISyncHelper syncHelper, IDialogService dialogService)
        {
            var order = GetOrder(orderId);

            // The same flag check appears three times; when the flag is set, the planned start,
            // finish and task dates keep their values and only the real start and task states
            // change.
            if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.ResetResourcePlannerWorkdayToOriginalWorkday))
            {
                var finishDate = order.FinishDate;
                // Example: start 08:00, finish 12:00, real date 13:00 gives finish 13:00 + 4h =
                // 17:00. With no planned start, the finish becomes the real date itself. A real
                // date on or before the finish leaves the finish unchanged.
                if (finishDate.HasValue && realDate > finishDate)
                {
                    finishDate = order.StartDate.HasValue
                        ? realDate.Add(finishDate.Value.Subtract(order.StartDate.Value))
                        : realDate;
                }

                order.StartDate = realDate;
                order.FinishDate = finishDate;
            }

            order.RealStartDate = realDate;
            _orderRepository.Update(order);

            // All appointment work below needs the resource plan right; without it only the order
            // row and activation are touched.
            if (_settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.Ressursplan))
            {
                if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.ResetResourcePlannerWorkdayToOriginalWorkday))
                {
                    _myTasksRepo.SetRealStartDateUpdateTasksDates(orderId, realDate);
                }

                // Task states are updated whether or not the workday reset flag is set; only task
                // dates and calendar events depend on it.
                _myTasksRepo.SetRealStartDateUpdateTasksStates(orderId, realDate);

                if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.ResetResourcePlannerWorkdayToOriginalWorkday))
                {
                    await _calendarService.AddOrUpdateEventsForOrderAsync(orderId);
                }


                // An id of 0 means no task is active; only then are the change mark, the
                // recomputed order dates and the background status change skipped.
                var activeTaskId = _myTasksRepo.GetActiveTaskId();
                if (activeTaskId != 0)
                {
                    MarkOrderAsChanged(orderId);
                    UpdateOrderStartAndFinishDates(orderId);

                    // The background status change runs only for positive order ids and only when
                    // the caller asked for it; it is fire-and-forget, so its outcome is not
                    // awaited here.
                    if (startBackgroundSync && orderId > 0)
                    {
                        ThreadHelper.FireAndForget(() =>
                            syncHelper.ChangeTaskStatusAsync(activeTaskId, AppointmentTaskStatus.Zero, false));
                    }
                }
            }

            // Activation runs last so it sees the order row with the new real start date, which it
            // forwards to the participant activation.
            await ActivateOrderAsync(orderId, syncHelper, dialogService);
        }

        public void UpdateOrderStartAndFinishDates(int orderId)
        {
            _orderRepository.UpdateOrderStartAndFinishDates(orderId);
        }

        /// <summary>
        /// Finishing is blocked for free orders, and for orders whose element flags are non-zero
        /// but lack the bit for documenting registered hours; an element value of 0 allows
        /// finishing.
        /// </summary>
        public bool OrderCanBeFinishedOrUnfinished(OrderModel order)
        {
            if (IsOrderFree(order.Id) || (order.Elementer != 0 && !FlagsHelper.IsBitSet(order.Elementer, (int)InstallationReport.DokumentereRegistrerteTimer)))
            {
                return false;
            }

            return true;
        }

        public string GetIdBaksystem(int orderId)
        {
            return _orderRepository.GetIdBaksystem(orderId);
        }

        /// <summary>
        /// Runs synchronously and always returns a completed task. It acts only once per order: an
        /// order whose read state is no longer undefined is left alone. A non-free order is set to
        /// confirmed and saved, and, when the work-on auto-sync flag is set or the order has
        /// events, a participant activation for the current employee is started in the background
        /// for orders past the to-be-changed state.
        /// </summary>
        public Task ActivateOrderAsync(int orderId, ISyncHelper syncHelper, IDialogService dialogService)
        {
            if (orderId != 0)
            {
                var order = GetOrder(orderId);
                if (order != null)
                {
                    // Any read state other than undefined means the order was already handled,
                    // which makes repeated calls harmless.
                    if (order.OrderLest != OrderLest.Udefinert)
                    {
                        return Task.CompletedTask;
                    }

                    if (!order.Ledig)
                    {
                        order.OrderLest = OrderLest.Bekreftet;
                        _orderRepository.Update(order);

                        // Events count is read only when the auto-sync flag is off, because the OR
                        // stops at the flag.
                        if (_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.OrdreGjelder_Arbeider) || _orderRepository.GetEventsCount(orderId) > 0)
                        {
                            // Relies on the numeric order of the status enum: only states after
                            // ToBeChanged trigger the background activation.
                            if (order.Tilstand > OrderStatus.ToBeChanged)
                            {
                                ThreadHelper.FireAndForget(() =>
                                    syncHelper.ActivateParticipantAsync(orderId, _settingsManager.GetSettings().IdAns, order.RealStartDate, dialogService));
                            }
                        }
                    }
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes over a free order. Negative ids are changed locally: the model is marked not free
        /// and the current machine participant becomes main participant, then saved and the view
        /// refreshed. Other ids are deleted locally without confirmation and handed to the sync
        /// action.
        /// </summary>
        public async Task ActivateFreeOrderAsync(int orderId, IDialogService dialogService, IParticipantsManager participantsManager, Func<Task> syncAction, Func<Task> refreshAction)
        {
            // GetOrderModel may return a cached model instance; the flags are changed on it before
            // SaveOrderModel writes them back.
            if (orderId < 0)
            {
                var order = GetOrderModel(orderId);
                order.IsFree = false;
                order.IsMainParticipant = true;
                order.MainParticipant = participantsManager.GetCurrentMachineParticipant();
                SaveOrderModel(order);

                if (refreshAction != null)
                {
                    await refreshAction();
                }
            }
            else
            {
                // activateFreeOrder true keeps the purchase orders, picklists, the order row and
                // tasks, and removes only the per-order detail records handled after that block.
                await DeleteOrderAsync(orderId, dialogService, false, true);

                if (syncAction != null)
                {
                    await syncAction();
                }
            }
        }

        /// <summary>
        /// Marks the order free in the stored row and flags it as changed, so the change is picked
        /// up by whatever reads the change mark.
        /// </summary>
        public void SetOrderToFree(int orderId)
        {
            var order = GetOrder(orderId);
            order.Ledig = true;
            _orderRepository.Update(order);
            MarkOrderAsChanged(orderId);
        }

        /// <summary>
        /// A missing order is logged with the current stack trace and treated as not free.
        /// </summary>
        public bool IsOrderFree(int orderId)
        {
            Ordre order = _orderRepository.GetOrder(orderId);
            if (order == null)
            {
                Logger.Error("IsOrderFree - Order model is null : " + Environment.StackTrace);
                return false;
            }

            return order.Ledig;
        }

        /// <summary>
        /// Finished means one of the four finished states, rejected, or finished but not yet
        /// signed; the picker filter uses the same rule to hide orders.
        /// </summary>
        public bool IsOrderFinished(int orderId)
        {
            Ordre orderModel = _orderRepository.GetOrder(orderId);

            return orderModel.Tilstand is OrderStatus.OrderStatusNewNoNumberFinished or OrderStatus.OrderStatusNewNumberFinished or OrderStatus.OrderStatusFinishedTA or OrderStatus.OrderStatusFinishedEM || orderModel.Tilstand == OrderStatus.Rejected
                   || orderModel.FinishedNotSigned;
        }

        /// <summary>
        /// Deletes an order and its local data, returning false only when the user is stopped or
        /// declines. With confirmation on, planned materials or a sent purchase order block
        /// deletion outright; unlocked materials or hours, and picklists or purchase orders, each
        /// ask separately; if neither asked, a generic confirmation is shown. The order itself,
        /// purchase orders, picklists and tasks are handled only when not activating a free order.
        /// </summary>
        public async Task<bool> DeleteOrderAsync(int orderId, IDialogService dialogService, bool needConfirmation = true, bool activateFreeOrder = false)
        {
            var order = GetOrder(orderId);

            if (needConfirmation)
            {
                // Set once any specific confirmation was accepted, so the generic confirmation is
                // not shown a second time.
                var userAlreadyConfirmed = false;
                // confirm delete on orders that have unsaved changes/linked documents, but with some exceptions
                if (_materielRepository.Any(item => item.OrdreNummer == orderId && item.PlannedQuantity != 0))
                {
                    await dialogService.ShowMessage(SharedStrings.OrderDelete_PlannedMaterials_ErrorMessage, SharedStrings.Handyman_Title);
                    return false;
                }

                // A purchase order with a non-zero sent marker blocks deletion, which is checked
                // before any confirmation is offered.
                if (_bestillingRepo.Any(item => item.IdOrdre == orderId && item.Sendt != 0))
                {
                    await dialogService.ShowMessage(SharedStrings.OrderDelete_SentPurchaseOrder_ErrorMessage, SharedStrings.Handyman_Title);
                    return false;
                }

                // Unlocked material lines or unlocked hours and costs trigger a confirmation;
                // cancelling stops the deletion before anything is removed.
                if (_materielRepository.Any(item => item.OrdreNummer == orderId && item.Locked == 0)
                    || _hoursAndCostRepository.Any(item => item.Ordrenummer == orderId && item.Locked == false))
                {
                    if (!await dialogService.ShowMessage(SharedStrings.OrderDelete_UnlockedMaterialOrHC_Confirmation,
                        SharedStrings.Handyman_Title, SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                    {
                        return false;
                    }
                    userAlreadyConfirmed = true;
                }

                // Checked after the unlocked-items question, so a user may be asked twice;
                // declining either stops the deletion.
                if (_plukklisteRepository.Any(item => item.IdOrdre == orderId) || _bestillingRepo.Any(item => item.IdOrdre == orderId))
                {
                    if (!await dialogService.ShowMessage(SharedStrings.OrderDelete_PicklistPurchaseOrder_Confirmation,
                        SharedStrings.Handyman_Title, SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                    {
                        return false;
                    }
                    userAlreadyConfirmed = true;
                }

                if (!userAlreadyConfirmed)
                {
                    if (!await dialogService.ShowMessage(SharedStrings.OrderDelete_UserConfirmation, "Handyman",
                        SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                    {
                        return false;
                    }
                }
            }

            // Purchase orders with their lines, picklists with their items, the order row and the
            // order's tasks are skipped when a free order is being activated, so the synced order
            // keeps them.
            if (!activateFreeOrder)
            {
                // Lines are removed for each purchase order before the purchase orders themselves,
                // so no line is left pointing at a removed header.
                var purchaseOrders = _bestillingRepo.Get(item => item.IdOrdre == orderId);
                foreach (var purchaseOrder in purchaseOrders)
                {
                    DeleteEntities(_bestillingVareRepo, item => item.IdBestilling == purchaseOrder.IdBestilling);
                }

                // Picklist items are likewise removed per picklist before the picklists below.
                DeleteEntities(_bestillingRepo, item => item.IdOrdre == orderId);

                var plukklister = _plukklisteRepository.Get(item => item.IdOrdre == orderId);
                foreach (var plukklisteItem in plukklister)
                {
                    DeleteEntities(_plukkVareRepository, item => item.IdPlukk == plukklisteItem.IdPlukk);
                }

                DeleteEntities(_plukklisteRepository, item => item.IdOrdre == orderId);

                // if order is still ingoing, remove it
                if (order.Tilstand < OrderStatus.Underway)
                {
                    // Orders whose state is before Underway are removed outright; later states are
                    // kept, marked as moved and finished instead.
                    DeleteEntities(_orderRepository, item => item.IdOrdre == orderId);
                }
                else
                {
                    // The moved marker is stored in the same read field that the list maps to
                    // IsActive, so the kept order no longer counts as active.
                    order.Lest = (int)OrderIsActive.Moved;
                    Update(order);
                    _orderRepository.MarkOrderAsFinished(orderId);
                }

                // Tasks are marked deleted and the calendar is refreshed so the device calendar
                // drops the order's events.
                _myTasksRepo.SetOrderTasksAsDeleted(orderId);

                await _calendarService.AddOrUpdateEventsForOrderAsync(orderId);
            }

            // From here on the steps run in both modes, removing the per-order detail records.
            DeleteEntities(_descriptionRepository, item => item.OrdreNummer == orderId);
            DeleteEntities(_checklistRepository, item => item.Ordrenummer == orderId);

            // Material lines are reversed in the store before they are deleted: quantity and
            // planned quantity are negated and each line is passed to the store update, so it
            // receives the opposite of what the order recorded. Example: a line with 5 used and 2
            // planned is sent as -5 and -2.
            var materials = _materielRepository.Get(item => item.OrdreNummer == orderId);
            if (materials != null && materials.Count() > 0)
            {
                foreach (var materialItem in materials)
                {
                    materialItem.Antall = -materialItem.Antall;
                    materialItem.PlannedQuantity = -materialItem.PlannedQuantity;
                    _storeUpdateManager.UpdateStoreFromNewMaterial(materialItem, false, false);
                }
            }

            // Removed only after the store has been updated from the negated lines above.
            DeleteEntities(_materielRepository, item => item.OrdreNummer == orderId);

            DeleteEntities(_descriptionRepository, item => item.OrdreNummer == orderId);
            DeleteEntities(_orderEventRepository, item => item.FR_Order == orderId);
            DeleteEntities(_serviceTaskRepository, item => item.FrOrdre == orderId);

            // Timesheet entries are removed only for unlocked hours, matched by local id and
            // order; locked hours leave their timesheet entries in place even though the hours
            // rows are deleted next.
            var timesAndCosts = _hoursAndCostRepository.Get(item => item.Ordrenummer == orderId);
            foreach (var timeAndCost in timesAndCosts)
            {
                if (!timeAndCost.Locked)
                {
                    _timelisteRepository.RemoveByOrderAndLocalId(timeAndCost.LokalID, orderId);
                }
            }

            DeleteEntities(_hoursAndCostRepository, item => item.Ordrenummer == orderId);

            // Each document's file is deleted from storage before its row is removed, since the
            // path is read from the row.
            var documents = _documentRepository.Get(item => item.FR_Ordre == orderId);
            foreach (var document in documents)
            {
                _fileRepository.DeleteFileByPath(document.FilePath);
            }

            DeleteEntities(_documentRepository, item => item.FR_Ordre == orderId);

            // Reaching this point means the deletion ran; the method has no separate error result.
            return true;
        }

        /// <summary>
        /// Reads every match first and then removes them one by one through the same repository, so
        /// the generic helper works for any repository type.
        /// </summary>
        private void DeleteEntities<TEntity>(IBaseRepository<TEntity> repository, Expression<Func<TEntity, bool>> filterExpression)
        {
            var entities = repository.Get(filterExpression);
            foreach (var entity in entities)
            {
                repository.Remove(entity);
            }
        }

        /// <summary>
        /// Returns true only when the order exists, is not free, has no real start yet and date
        /// correction is allowed, meaning nothing was recorded automatically and the start date is
        /// still unset. Every other path returns false: missing or free orders, orders already
        /// started (activated if still unread), and orders whose start is set to now because date
        /// correction is off.
        /// </summary>
        public async Task<bool> TrySetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, ISyncHelper syncHelper, IDialogService dialogService)
        {
            var resultOk = true;
            var order = GetOrder(orderId);
            // Free orders are never started here.
            if (order == null || order.Ledig)
            {
                resultOk = false;
            }
            else if (order.RealStartDate.HasValue)
            {
                resultOk = false;

                // An already started order may still be unread, so it is activated without
                // touching its dates.
                if (order.OrderLest == OrderLest.Udefinert)
                {
                    await ActivateOrderAsync(orderId, syncHelper, dialogService);
                }
            }
            else if (_settingsManager.GetSettings().AllowDateCorrection == 0)
            {
                // With date correction off, the current time is recorded at once with no chance to
                // change it.
                await SetRealStartDateForOrderAsync(orderId, startBackgroundSync, DateTime.Now, syncHelper, dialogService);
                resultOk = false;
            }

            return resultOk;
        }

        /// <summary>
        /// Maps the stored order to the edit model and keeps the entity itself on the model.
        /// Participants are turned into item models with one employee lookup each; the main
        /// participant is taken out of the new participants list so it does not appear twice.
        /// </summary>
        private OrderModel BuildModel(Ordre order)
        {
            OrderModel model = new OrderModel();
            model.Order = order;
            model.Id = order.IdOrdre;
            model.Requisition = order.Rekvisisjon;
            model.CustomerReference = order.Kunderef;
            model.CustomerReferenceDate = order.CustomerReferenceDate;
            model.CustomerName = order.KundeNavn;
            model.RouteSequence = order.RuteSekvens;
            model.OrderDate = order.OrderDate;
            model.CustomerId = order.KundeNummer;
            model.SignatureDateUser = order.SignatureDateUser;
            model.SignatureDateCustomer = order.SignatureDateCustomer;
            model.KundeSignaturNoneReason = order.KundeSignaturNoneReason;
            model.OrderNumber = order.Ordrenummer;
            model.State = order.Tilstand;
            model.InstallationID = order.FRInstallation;
            model.OrderName = order.OrderName;
            model.RushOrder = order.RushOrder;
            model.Type = order.OrdreType;
            model.Message = order.Melding;
            model.StartDate = order.StartDate;
            model.FinishDate = order.FinishDate;
            // Compares the read field with 1 directly, while the list item builder compares it
            // with the Active enum value; both must refer to the same number.
            model.IsActive = order.Lest == 1;
            model.IsMainParticipant = order.Hovedeier;
            model.RepairCauseId = order.FRRepairCause;
            model.Elementer = order.Elementer;
            model.IsFree = order.Ledig;
            model.ShowInCalendar = order.ShowIncalendar;
            model.ContractId = order.FR_Contract;
            model.FinishedNotSigned = order.FinishedNotSigned;
            model.PlannedAtOffice = order.PlannedAtOffice;
            // Orders without main participant info leave the model's main participant null, so the
            // removal step below is skipped.
            if (order.MainParticipant != null)
            {
                model.MainParticipant = BuildMainParticipantModel(order.MainParticipant, order.IdOrdre);
            }

            // New participants are flagged as not existing, so SaveOrderModel will write them back
            // as new participants unless they are removed.
            var newParticipants = order.NewParticipants.Select(participant =>
            {
                var employeeEntity = _employeeRepository.FirstOrDefault(item => item.IdAns == participant.Id);
                return BuildParticipantItemModel(participant.Id, participant.Status, false, false, employeeEntity);
            }).ToList();


            // Example: with new participants 3 and 7 and main participant 7, only 3 remains in the
            // new list.
            if (model.MainParticipant != null)
            {
                var mainParticipant = newParticipants.FirstOrDefault(participantModel => participantModel.Id == model.MainParticipant.Id);
                if (mainParticipant != null)
                {
                    newParticipants.Remove(mainParticipant);
                }
            }

            model.NewParticipants = newParticipants;

            // Other participants count as existing only for positive order ids; participants of
            // other orders are flagged as not existing.
            model.OtherParticipants = order.OtherParticipants.Select(participant =>
            {
                var employeeEntity = _employeeRepository.FirstOrDefault(item => item.IdAns == participant.Id);
                return BuildParticipantItemModel(participant.Id, participant.Status, order.IdOrdre > 0, false, employeeEntity);
            }).ToList();

            model.MakeOrderConfirmation = order.LagOrdrebekreftelse;
            model.CreateFreeOrder = order.LagLedigOrdre;
            model.OrderCategory = order.OrdreKategori;
            model.Extra1Category = order.OrdreKategori_0;
            model.Extra2Category = order.OrdreKategori_999;
            model.MainOrder = order.Hovedordre;
            model.DateFromParticipiant = order.DatoFraDeltager;
            model.Invoice = order.Anbud;
            model.FixPrice = order.Fastpris;
            model.OfficialInChargeId = order.Saksbehandler;
            model.CustomerDefectDescription = order.CustomerDefectDescription;
            model.InstallationServiceLevelId = order.FR_InstallationServiceLevel;
            model.PriorityCategoryId = order.Prioritet;
            model.EmployeeId = order.IdAns;
            model.Grouping1Enabled = order.KB1;
            model.Grouping2Enabled = order.KB2;
            model.Grouping3Enabled = order.Fase;
            model.GroupingRequired = order.KBInputKreves;
            model.StandardGrouping1 = order.Std_KB1;
            model.StandardGrouping2 = order.Std_KB2;
            model.StandardGrouping3 = order.Std_Fase;
            model.FixedGrouping1Values = order.FixedGrouping1Values;
            model.FixedGrouping2Values = order.FixedGrouping2Values;
            model.FixedGrouping3Values = order.FixedGrouping3Values;
            model.EditableGrouping1Values = order.EditableGrouping1Values;
            model.EditableGrouping2Values = order.EditableGrouping2Values;
            model.EditableGrouping3Values = order.EditableGrouping3Values;
            model.WorkLocationAddress = order.Arbeidssted;
            model.WorkLocationName = order.ArbAdresseNavn;
            model.WorkLocationStreet = order.ArbGateNummer;
            model.WorkLocationAddress2 = order.ArbAdresse2;
            model.WorkLocationAddress3 = order.ArbAdresse3;
            model.WorkLocationAddress4 = order.ArbAdresse4;
            model.WorkLocationPostalCode = order.ArbPostnr;
            model.WorkLocationTown = order.ArbPoststed;
            model.WorkLocationCountry = order.ArbLand;
            model.AddressName = order.AdresseNavn;
            model.Address = order.Adresse1;
            model.Street = order.GateNummer;
            model.Address2 = order.Adresse2;
            model.Address3 = order.Adresse3;
            model.Address4 = order.Adresse4;
            model.PostalCode = order.Postnr;
            model.Town = order.Poststed;
            model.Country = order.Land;
            model.Latitude = order.Latitude;
            model.Longitude = order.Longitude;
            model.LabelKBHeading = order.LabelKBHeading;
            model.LabelKB1 = order.LabelKB1;
            model.LabelKB2 = order.LabelKB2;
            model.LabelFase = order.LabelFase;
            model.CustomerCategory = order.KundeKategori;
            model.DepartmentId = order.FR_Avdeling;
            model.SecondaryCustomerLocked = order.SecondaryCustomerLocked;
            model.Customer2Id = order.FR_Customer2;
            model.Customer2BackOfficeId = order.C2_KundeIdBaksystem;
            model.Customer2BusinessCustomer = order.C2_Firmakunde;
            model.Customer2Comment = order.C2_KundeKommentar;
            model.Customer2CompanyNumber = order.C2_OrgNummer;
            model.Customer2Name = order.C2_KundeNavn;
            model.Customer2ContactName = order.C2_Kontakt;
            model.Customer2Phone = order.C2_Telefon1;
            model.Customer2Mobile = order.C2_Telefon2;
            model.Customer2Email = order.C2_ePostAdresse;
            model.Customer2AddressName = order.C2_AdresseNavn;
            model.Customer2Address1 = order.C2_Adresse1;
            model.Customer2Street = order.C2_Gatenummer;
            model.Customer2Address2 = order.C2_Adresse2;
            model.Customer2PostalCode = order.C2_PostNr;
            model.Customer2Town = order.C2_Poststed;
            model.Customer2Address3 = order.C2_Adresse3;
            model.Customer2Address4 = order.C2_Adresse4;
            model.Customer2Country = order.C2_Land;
            model.Customer2Latitude = order.C2_Latitude;
            model.Customer2Longitude = order.C2_Longitude;
            model.Customer2Category = order.C2_KundeKategori;
            model.ContactEmail = order.ContactEmail;
            model.CustomerBackOfficeId = order.KundeIdBaksystem;
            model.WorkLocationLatitude = order.ArbLatitude;
            model.WorkLocationLongitude = order.ArbLongitude;
            model.BusinessCustomer = order.Firmakunde;
            model.CompanyNumber = order.OrgNummer;
            model.Email = order.ePostAdresse;
            model.ReasonToReject = order.ReasonToReject;
            // The raw read field is also exposed as the OrderLest enum, which SaveOrderModel casts
            // back when saving.
            model.Lest = (OrderLest)order.Lest;
            model.ContactName = order.Kontakt;
            model.ContactPhone = order.Telefon1;
            model.ContactMobile = order.Telefon2;
            model.InvoiceCostTypeAdditions = order.InvoiceCostTypeAdditions;
            model.InvoiceCostTypeChanges = order.InvoiceCostTypeChanges;
            model.InvoiceCostTypeAgreedWork = order.InvoiceCostTypeAgreedWork;
            model.PlannedHours = order.EstimatAntallTimer;
            model.QuoteOrderId = order.FR_QuoteOrder;
            model.ActualFinishDate = order.ActualFinishDateConverted;
            model.ActualStartDate = order.RealStartDate;
            model.CustomerSignatureLockDecisionOption = order.KundeSigLaasCheckboxOn;
            return model;
        }

        /// <summary>
        /// Resolves the stored main participant to an employee, by back-office id when one is set
        /// and by exact name otherwise. If no employee matches, the id is 0 and the name falls back
        /// to the unknown text; the model is existing only for positive order ids.
        /// </summary>
        public ParticipantItemModel BuildMainParticipantModel(OrderMainParticipant mainParticipantInfo, int orderId)
        {
            Ansatte employeeEntity;
            if (!string.IsNullOrEmpty(mainParticipantInfo.BackOfficeId))
            {
                employeeEntity = _employeeRepository.FirstOrDefault(ansatte => ansatte.IdBaksystem == mainParticipantInfo.BackOfficeId);
            }
            else
            {
                employeeEntity = _employeeRepository.FirstOrDefault(ansatte => ansatte.Navn == mainParticipantInfo.Name);
            }

            return BuildParticipantItemModel(employeeEntity?.IdAns ?? 0, (int)ParticipantStatus.Mainparticipant, orderId > 0, true, employeeEntity);
        }

        /// <summary>
        /// With no employee entity, the name becomes the shared unknown text while phone and
        /// back-office id become null, because the null-conditional reads replace the empty-string
        /// defaults set above.
        /// </summary>
        private ParticipantItemModel BuildParticipantItemModel(int id, int status, bool existing, bool isMainParticipant, Ansatte employeeEntity)
        {
            string employeeName = string.Empty;
            string backOfficeId = string.Empty;
            string phoneNumber = string.Empty;

            phoneNumber = employeeEntity?.Telefonnummer;
            backOfficeId = employeeEntity?.IdBaksystem;
            employeeName = employeeEntity?.Navn ?? SharedStrings.Unknown;

            // The local setting for showing employee numbers is passed to the model, which
            // receives it at construction.
            return new ParticipantItemModel(id, status, existing, isMainParticipant, _settingsManager.GetSettingsLocal().VisAnsNr)
            {
                PhoneNumber = phoneNumber,
                BackOfficeId = backOfficeId,
                Name = employeeName,
            };
        }

        /// <summary>
        /// Creates or updates an order from the edit model and returns its id. Id 0 means a new
        /// order: a fresh entity with the repository's next id is created; otherwise the stored
        /// entity is loaded and overwritten. Null strings are stored as empty strings. Updates also
        /// refresh the order's appointments and calendar events; creation does neither.
        /// </summary>
        public int SaveOrderModel(OrderModel orderModel)
        {
            var orderId = orderModel.Id;
            // For an existing id the stored entity is reused, so fields not copied from the model
            // keep their stored values.
            var order = orderId == 0 ? new Ordre() : _orderRepository.GetOrder(orderId);
            // The next id is taken before any fields are set, and the returned id is this value
            // for new orders.
            order.IdOrdre = orderId == 0 ? _orderRepository.GetNextId() : orderId;
            order.Rekvisisjon = orderModel.Requisition ?? string.Empty;
            order.Kunderef = orderModel.CustomerReference ?? string.Empty;
            order.KundeNavn = orderModel.CustomerName ?? string.Empty;
            order.RuteSekvens = orderModel.RouteSequence;
            order.OrderDate = orderModel.OrderDate;
            order.KundeNummer = orderModel.CustomerId;
            order.SignatureDateUser = orderModel.SignatureDateUser;
            order.SignatureDateCustomer = orderModel.SignatureDateCustomer;
            order.KundeSignaturNoneReason = orderModel.KundeSignaturNoneReason;
            order.Ordrenummer = orderModel.OrderNumber ?? string.Empty;
            order.Tilstand = orderModel.State;
            order.FRInstallation = orderModel.InstallationID;
            order.OrderName = orderModel.OrderName ?? string.Empty;
            order.RushOrder = orderModel.RushOrder;
            order.OrdreType = orderModel.Type;
            order.Melding = orderModel.Message ?? string.Empty;
            order.StartDate = orderModel.StartDate;
            order.FinishDate = orderModel.FinishDate;
            order.Lest = (int) orderModel.Lest;
            order.Hovedeier = orderModel.IsMainParticipant;
            order.FRRepairCause = orderModel.RepairCauseId;
            order.Elementer = orderModel.Elementer;
            order.Ledig = orderModel.IsFree;
            order.ShowIncalendar = orderModel.ShowInCalendar;
            order.FR_Contract = orderModel.ContractId;
            order.FinishedNotSigned = orderModel.FinishedNotSigned;
            // Only back-office id and name of the main participant are stored;
            // BuildMainParticipantModel resolves the employee from these two values on the next
            // read.
            order.MainParticipant = orderModel.MainParticipant == null ? null : new OrderMainParticipant(orderModel.MainParticipant.BackOfficeId, orderModel.MainParticipant.Name);
            // A participant list that holds only the current employee is cleared on the caller's
            // model itself, so no participant is saved for the device's own user alone.
            if (orderModel.AllParticipants != null && orderModel.AllParticipants.Count == 1 && orderModel.AllParticipants.First().Id == _settingsManager.GetSettings().IdAns)
            {
                orderModel.AllParticipants.RemoveAll(x => true);
            }

            // Only participants that are new or changed are written; unchanged existing ones are
            // left out, and a null list becomes an empty one.
            order.NewParticipants = orderModel.AllParticipants == null
                ? new List<OrderParticipant>()
                : orderModel.AllParticipants.Where(model => !model.Exists || model.IsChanged).Select(model => new OrderParticipant(model.Id, (int)model.Status)).ToList();
            order.LagOrdrebekreftelse = orderModel.MakeOrderConfirmation;
            order.LagLedigOrdre = orderModel.CreateFreeOrder;
            order.OrdreKategori = orderModel.OrderCategory;
            order.OrdreKategori_0 = orderModel.Extra1Category;
            order.OrdreKategori_999 = orderModel.Extra2Category;
            order.Hovedordre = orderModel.MainOrder ?? string.Empty;

            order.DokumentTekst1 = orderModel.DocumentText1 ?? string.Empty;
            order.DokumentTekst2 = orderModel.DocumentText2 ?? string.Empty;
            order.Dokumentinfo = orderModel.DocumentInfo;
            order.DokumentTekst3 = orderModel.DocumentText3 ?? string.Empty;
            order.Saksbehandler = orderModel.OfficialInChargeId;
            order.CustomerDefectDescription = orderModel.CustomerDefectDescription ?? string.Empty;
            order.FR_InstallationServiceLevel = orderModel.InstallationServiceLevelId;
            order.Firmakunde = orderModel.BusinessCustomer;
            order.KundeNavn = orderModel.CustomerName ?? string.Empty;
            order.OrgNummer = orderModel.CompanyNumber ?? string.Empty;
            order.ePostAdresse = orderModel.Email ?? string.Empty;
            order.ArbAdresseNavn = orderModel.WorkLocationName ?? string.Empty;
            order.Arbeidssted = orderModel.WorkLocationAddress ?? string.Empty;
            order.ArbGateNummer = orderModel.WorkLocationStreet ?? string.Empty;
            order.ArbAdresse2 = orderModel.WorkLocationAddress2 ?? string.Empty;
            order.ArbAdresse3 = orderModel.WorkLocationAddress3 ?? string.Empty;
            order.ArbPostnr = orderModel.WorkLocationPostalCode ?? string.Empty;
            order.ArbPoststed = orderModel.WorkLocationTown ?? string.Empty;
            order.ArbLand = orderModel.WorkLocationCountry ?? string.Empty;
            order.ArbAdresse4 = orderModel.WorkLocationAddress4 ?? string.Empty;
            order.AdresseNavn = orderModel.AddressName ?? string.Empty;
            order.Adresse1 = orderModel.Address ?? string.Empty;
            order.GateNummer = orderModel.Street ?? string.Empty;
            order.Adresse2 = orderModel.Address2 ?? string.Empty;
            order.Adresse3 = orderModel.Address3 ?? string.Empty;
            order.Postnr = orderModel.PostalCode ?? string.Empty;
            order.Poststed = orderModel.Town ?? string.Empty;
            order.Land = orderModel.Country ?? string.Empty;
            order.Adresse4 = orderModel.Address4 ?? string.Empty;
            order.Kontakt = orderModel.ContactName ?? string.Empty;
            order.Telefon1 = orderModel.ContactPhone ?? string.Empty;
            order.Telefon2 = orderModel.ContactMobile ?? string.Empty;
            order.ContactEmail = orderModel.ContactEmail ?? string.Empty;
            order.Prioritet = orderModel.PriorityCategoryId;
            order.IdAns = orderModel.EmployeeId;
            order.OrdreType = orderModel.Type;
            order.LabelKBHeading = orderModel.LabelKBHeading ?? string.Empty;
            order.LabelKB1 = orderModel.LabelKB1 ?? string.Empty;
            order.LabelKB2 = orderModel.LabelKB2 ?? string.Empty;
            order.LabelFase = orderModel.LabelFase ?? string.Empty;
            order.KundeKategori = orderModel.CustomerCategory ?? string.Empty;
            order.FR_Avdeling = orderModel.DepartmentId;
            order.SecondaryCustomerLocked = orderModel.SecondaryCustomerLocked;
            order.FR_Customer2 = orderModel.Customer2Id;
            order.C2_KundeIdBaksystem = orderModel.Customer2BackOfficeId ?? string.Empty;
            order.C2_Firmakunde = orderModel.Customer2BusinessCustomer;
            order.C2_KundeKommentar = orderModel.Customer2Comment ?? string.Empty;
            order.C2_OrgNummer = orderModel.Customer2CompanyNumber ?? string.Empty;
            order.C2_KundeNavn = orderModel.Customer2Name ?? string.Empty;
            order.C2_Kontakt = orderModel.Customer2ContactName ?? string.Empty;
            order.C2_Telefon1 = orderModel.Customer2Phone ?? string.Empty;
            order.C2_Telefon2 = orderModel.Customer2Mobile ?? string.Empty;
            order.C2_ePostAdresse = orderModel.Customer2Email ?? string.Empty;
            order.C2_AdresseNavn = orderModel.Customer2AddressName ?? string.Empty;
            order.C2_Adresse1 = orderModel.Customer2Address1 ?? string.Empty;
            order.C2_Gatenummer = orderModel.Customer2Street ?? string.Empty;
            order.C2_Adresse2 = orderModel.Customer2Address2 ?? string.Empty;
            order.C2_PostNr = orderModel.Customer2PostalCode ?? string.Empty;
            order.C2_Poststed = orderModel.Customer2Town ?? string.Empty;
            order.C2_Adresse3 = orderModel.Customer2Address3 ?? string.Empty;
            order.C2_Adresse4 = orderModel.Customer2Address4 ?? string.Empty;
            order.C2_Land = orderModel.Customer2Country ?? string.Empty;
            order.C2_Latitude = orderModel.Customer2Latitude;
            order.C2_Longitude = orderModel.Customer2Longitude;
            order.C2_KundeKategori = orderModel.Customer2Category ?? string.Empty;
            order.Latitude = orderModel.Latitude;
            order.Longitude = orderModel.Longitude;
            order.ArbLatitude = orderModel.WorkLocationLatitude;
            order.ArbLongitude = orderModel.WorkLocationLongitude;
            order.KundeIdBaksystem = orderModel.CustomerBackOfficeId ?? string.Empty;
            order.KundeKommentar = orderModel.CustomerComment ?? string.Empty;
            order.CustomerReferenceDate = orderModel.CustomerReferenceDate;
            order.Anbud = orderModel.Invoice;
            order.Fastpris = orderModel.FixPrice;
            order.WorkLocationChanged = orderModel.WorkLocationChanged;
            order.ReasonToReject = orderModel.ReasonToReject;
            order.KB1 = orderModel.Grouping1Enabled;
            order.KB2 = orderModel.Grouping2Enabled;
            order.Fase = orderModel.Grouping3Enabled;
            order.KBInputKreves = orderModel.GroupingRequired;
            order.Std_KB1 = orderModel.StandardGrouping1;
            order.Std_KB2 = orderModel.StandardGrouping2;
            order.Std_Fase = orderModel.StandardGrouping3;
            order.FixedGrouping1Values = orderModel.FixedGrouping1Values;
            order.FixedGrouping2Values = orderModel.FixedGrouping2Values;
            order.FixedGrouping3Values = orderModel.FixedGrouping3Values;
            order.EditableGrouping1Values = orderModel.EditableGrouping1Values;
            order.EditableGrouping2Values = orderModel.EditableGrouping2Values;
            order.EditableGrouping3Values = orderModel.EditableGrouping3Values;
            order.InvoiceCostTypeAdditions = orderModel.InvoiceCostTypeAdditions;
            order.InvoiceCostTypeChanges = orderModel.InvoiceCostTypeChanges;
            order.InvoiceCostTypeAgreedWork = orderModel.InvoiceCostTypeAgreedWork;
            order.EstimatAntallTimer = orderModel.PlannedHours;
            order.FR_QuoteOrder = orderModel.QuoteOrderId;
            order.ActualFinishDateConverted = orderModel.ActualFinishDate;
            order.KundeSigLaasCheckboxOn = orderModel.CustomerSignatureLockDecisionOption;
            // Runs after all copies so that defaults are filled for fields still null, including
            // those not set from the model.
            order.SetDefaultValuesWhenNull();

            // Uses the id from the model, not the assigned one, to choose between update and
            // create.
            if (orderId != 0)
            {
                _orderRepository.Update(order);
                UpdateAppointmentsWhenOrderChanged(order);
            }
            else
            {
                _orderRepository.Create(order);
            }

            // The repository id, which for a new order is the value from GetNextId.
            return order.IdOrdre;
        }

        /// <summary>
        /// Passes through to the appointment repository; UpdateAppointmentsWhenOrderChanged uses
        /// the same count to decide whether a default appointment is needed.
        /// </summary>
        public int NumberOfAppintmentsLinkedToOrder(int orderId)
        {
            return _myTasksRepo.NumberOfAppintmentsLinkedToOrder(orderId);
        }

        /// <summary>
        /// Creates the default appointment only when the order exists, has both a start and a
        /// finish date, and the resource planner licence flag is set; otherwise it does nothing.
        /// </summary>
        public void CreateDefaultAppointment(int orderId)
        {
            var order = this.GetOrderModel(orderId);
            if (order != null)
            {
                if (order.StartDate.HasValue)
                {
                    if (order.FinishDate.HasValue && _settingsManager.GetSettings().RettigheterFlags.ResourcePlannerLicence)
                    {
                        _myTaskManager.CreateDefaultOrderAppointment(order);
                    }
                }
            }
        }

        /// <summary>
        /// New orders are allowed when the new-order rule is 0 or 2; the rule 1 allows only orders
        /// with a known number (see below), so 0 allows both kinds.
        /// </summary>
        public bool CanAddNewOrder()
        {
            return _settingsManager.GetSettings().RegelNyeOrdre == 0 || _settingsManager.GetSettings().RegelNyeOrdre == 2;
        }

        /// <summary>
        /// Needs the general permission first; when creating work orders is not allowed, a new
        /// order is also limited to customers that have at least one installation.
        /// </summary>
        public bool CanAddNewOrderForCustomer(int customerId)
        {
            if (this.CanAddNewOrder())
            {
                if (!_settingsManager.GetSettings().OrderAllowToCreateWorkOrders)
                {
                    return _installationRepository.Any(x => x.FR_Kunde == customerId);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders with a known number are allowed when the new-order rule is 0 or 1.
        /// </summary>
        public bool CanAddNewOrderWithKnownNumber()
        {
            return _settingsManager.GetSettings().RegelNyeOrdre == 0 || _settingsManager.GetSettings().RegelNyeOrdre == 1;
        }

        /// <summary>
        /// Parses the participant string and looks each employee up by id, giving every participant
        /// the same existing flag and none the main participant flag.
        /// </summary>
        public List<ParticipantItemModel> GetOrderParticipants(string orderParticipantsSource, bool existingParticipants)
        {
            return NorbeVio.Dal.Parser.OrderParticipantsParser.ParseFromString(orderParticipantsSource).Select(participant =>
            {
                var employeeEntity = _employeeRepository.FindById(participant.Id);
                return BuildParticipantItemModel(participant.Id, participant.Status, existingParticipants, false, employeeEntity);
            }).ToList();
        }

        /// <summary>
        /// Applies the list search, category and type filters to models the caller already holds,
        /// as a deferred sequence; every search word must match, as in GetOrderList.
        /// </summary>
        public IEnumerable<OrderListItemModel> FilterOrdersHistoryMode(IEnumerable<OrderListItemModel> orderModels, OrdersListFilterType orderType, OrderListSearchInfo searchInfo)
        {
            if (searchInfo != null)
            {
                // search text
                if (!string.IsNullOrEmpty(searchInfo.SearchText))
                {
                    // Splits on white space just as GetOrderList does, so both list modes treat
                    // multi-word search text the same way.
                    foreach (var searchWord in searchInfo.SearchText.Split(new char[0], StringSplitOptions.RemoveEmptyEntries))
                    {
                        var extraPredicate = GetSearchPredicateForOrderItemModelHistoryMode(searchWord, searchInfo.SelectedSearchButton);
                        if (extraPredicate != null)
                        {
                            orderModels = orderModels.Where(extraPredicate);
                        }
                    }
                }

                // A category of 0 means no category filter.
                if (searchInfo.CategorySelected != 0)
                {
                    orderModels = orderModels.Where(model => model.OrderCategory == searchInfo.CategorySelected);
                }
            }

            // type
            var predicate = GetTypePredicateForOrderItemModel(orderType);
            // The type filter is always applied; an unknown type gives a null predicate.
            orderModels = orderModels.Where(predicate);

            return orderModels;
        }

        /// <summary>
        /// Model-based version of the search buttons. Differences from the view version: Button4
        /// searches all fields instead of installations, no installation lookup is made, and the
        /// date columns are matched on their text in the "g" format (general short date and time of
        /// the current culture).
        /// </summary>
        private Func<OrderListItemModel, bool> GetSearchPredicateForOrderItemModelHistoryMode(string searchText, ListSearchFilterBarSelectedButton? selectedSearchButton)
        {
            Func<OrderListItemModel, bool> predicate = null;
            int intSearchText = 0;

            // An empty word or no selected button yields null, which the caller skips.
            if (!string.IsNullOrEmpty(searchText) && selectedSearchButton.HasValue)
            {
                switch (selectedSearchButton.Value)
                {
                    case ListSearchFilterBarSelectedButton.Button1:
                        // A word that is not a number leaves the id at 0, as in the view search.
                        int.TryParse(searchText, out intSearchText);
                        predicate = l =>
                            l.OrderNumber.Contains(searchText) || l.Id == intSearchText || l.Requisition.ContainsOrdinal(searchText) ||
                            l.PriorityID.ContainsOrdinal(searchText) || l.OrderName.ContainsOrdinal(searchText);
                        break;
                    case ListSearchFilterBarSelectedButton.Button2:
                        predicate = l => l.CustomerName.ContainsOrdinal(searchText);
                        break;
                    case ListSearchFilterBarSelectedButton.Button3:
                        predicate = l => l.SortAddress1.ContainsOrdinal(searchText);
                        break;
                    // Both buttons share the full-text predicate here.
                    case ListSearchFilterBarSelectedButton.Button4:
                    case ListSearchFilterBarSelectedButton.Button5:
                        int.TryParse(searchText, out intSearchText);

                        predicate = l =>
                        {
                            // The dates are formatted with the current culture, so a search such
                            // as "03.05" only matches where that culture writes dates that way.
                            if (l.OrderNumber.ContainsOrdinal(searchText, false) || l.OrderName.ContainsOrdinal(searchText) || l.Id == intSearchText ||
                                l.Requisition.ContainsOrdinal(searchText) || l.PriorityID.ContainsOrdinal(searchText) || l.CustomerName.ContainsOrdinal(searchText) ||
                                l.SortAddress1.ContainsOrdinal(searchText) || l.InstallationName.ContainsOrdinal(searchText) ||
                                l.StartDate.ToString("g").ContainsOrdinal(searchText) ||
                                l.FinishDate.ToString("g").ContainsOrdinal(searchText))
                            {
                                return true;
                            }

                            return false;
                        };
                        break;
                }
            }

            return predicate;
        }

        /// <summary>
        /// Model counterpart of BuildWhereForFilterType with the same five rules; other types yield
        /// null.
        /// </summary>
        private static Func<OrderListItemModel, bool> GetTypePredicateForOrderItemModel(OrdersListFilterType filterType)
        {
            Func<OrderListItemModel, bool> predicate = null;
            if (filterType == OrdersListFilterType.Regular)
            {
                predicate = o => !o.IsFree && !o.InternalOrder && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Free)
            {
                predicate = o => o.IsFree && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Internal)
            {
                predicate = o => o.InternalOrder && !o.IsFree && !o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.Favourites)
            {
                predicate = o => o.OrderInExtraFolder;
            }
            else if (filterType == OrdersListFilterType.All)
            {
                predicate = o => true;
            }

            return predicate;
        }

        /// <summary>
        /// True when the order's list-view row reports at least one linked purchase.
        /// </summary>
        public bool IsPurchaseOrdersConnected(int orderId)
        {
            return _orderListViewRepository.FirstOrDefault(o => o.IdOrdre == orderId).PurchaseCount > 0;
        }

        /// <summary>
        /// Counts only checklists that are not marked deleted and whose missing customer signature
        /// reason is send-later.
        /// </summary>
        public bool OrderHasChecklistsToBeSignedLater(int orderId)
        {
            return _checklistRepository.Any(x => x.Ordrenummer == orderId && x.Slettet == 0 && x.Kundesignaturnonereason == (int) EnumerationFormatHelper.KundeSigNoneReason.SendLater);
        }

        /// <summary>
        /// Passes through to the order repository.
        /// </summary>
        public bool IsCustomerSignatureRequired(int orderId)
        {
            return _orderRepository.IsCustomerSignatureRequired(orderId);
        }

        /// <summary>
        /// Keeps appointments in step with the order dates: without both a start and a finish date
        /// the order's tasks are marked deleted; with both and no linked appointment, a default one
        /// is created for orders that are not free, not planned at the office and shown in the
        /// calendar. The calendar refresh is started in every case.
        /// </summary>
        public void UpdateAppointmentsWhenOrderChanged(Ordre orderModel)
        {
            // Either date missing is enough to delete the tasks; existing tasks are never created
            // or kept without both dates.
            if (!orderModel.StartDate.HasValue || !orderModel.FinishDate.HasValue)
            {
                _myTasksRepo.SetOrderTasksAsDeleted(orderModel.IdOrdre);
            }
            else if (this._myTasksRepo.NumberOfAppintmentsLinkedToOrder(orderModel.IdOrdre) == 0)
            {
                // CreateDefaultAppointment adds its own checks on dates and the resource planner
                // licence.
                if (!orderModel.Ledig && !orderModel.PlannedAtOffice && orderModel.ShowIncalendar)
                {
                    this.CreateDefaultAppointment(orderModel.IdOrdre);
                }
            }

            // The returned task is not awaited, so this method can return before the calendar
            // refresh completes.
            _calendarService.AddOrUpdateEventsForOrderAsync(orderModel.IdOrdre);
        }

        /// <summary>
        /// An order qualifies for purchasing only when it exists, has an order number, and is not a
        /// credit note, finished, rejected or free.
        /// </summary>
        public bool IsOrderValidForPurchase(OrderModel order)
        {
            return order != null && !string.IsNullOrEmpty(order.OrderNumber) && order.State != OrderStatus.CreditNote && !order.IsFinished && order.State != OrderStatus.Rejected && !order.IsFree;
        }

        /// <summary>
        /// Copies a secondary customer onto the order model, using the first address that is not a
        /// work location. A null customer, or a customer without such an address, clears the
        /// address fields to null and the coordinates to 0; a null customer also clears the id to 0
        /// and the business flag to 0.
        /// </summary>
        public void ApplySecondaryCustomer(OrderModel order, Customer secondaryCustomer)
        {
            var addressModel = secondaryCustomer?.Addresses.FirstOrDefault(x => x.IsWorkLocation == false);
            order.Customer2Address1 = addressModel?.Address;
            order.Customer2Address2 = addressModel?.Address2;
            order.Customer2Address3 = addressModel?.Address3;
            order.Customer2Address4 = addressModel?.Address4;
            order.Customer2AddressName = addressModel?.Name;
            order.Customer2Country = addressModel?.CountryCode;
            // Coordinates fall back to 0 when no matching address exists.
            order.Customer2Latitude = addressModel?.Latitude ?? 0;
            order.Customer2Longitude = addressModel?.Longitude ?? 0;
            order.Customer2PostalCode = addressModel?.Postcode;
            order.Customer2Street = addressModel?.Street;
            order.Customer2Town = addressModel?.Town;

            order.Customer2BackOfficeId = secondaryCustomer?.BackofficeId;
            order.Customer2BusinessCustomer = secondaryCustomer?.IsBusinessCustomer == true ? 1 : 0;
            order.Customer2Comment = secondaryCustomer?.Comment;
            order.Customer2CompanyNumber = secondaryCustomer?.CompanyNumber;
            order.Customer2ContactName = secondaryCustomer?.ContactName;
            order.Customer2Email = secondaryCustomer?.CustomerEmail;
            order.Customer2Id = secondaryCustomer?.Id ?? 0;
            order.Customer2Mobile = secondaryCustomer?.ContactMobile;
            order.Customer2Phone = secondaryCustomer?.ContactPhone;
            // For a customer whose id is 0, a business customer uses its customer name and a
            // private one joins first and last name with a space, so "First" and "Last" give
            // "First Last". Customers with another id use the customer name, and a null customer
            // gives null.
            order.Customer2Name = secondaryCustomer != null && secondaryCustomer.Id == 0 ? secondaryCustomer.IsBusinessCustomer ? secondaryCustomer.CustomerName : secondaryCustomer.FirstName + " " + secondaryCustomer.LastName : secondaryCustomer?.CustomerName;
        }

        /// <summary>
        /// Adjusts an order's appointment only when it has exactly one task. A task that still had
        /// the old order dates is moved to the new ones; a task reaching outside the new range is
        /// clamped to it; a task already inside the new range is left alone. Example: new range
        /// 08:00 to 16:00 and a task from 07:00 to 12:00 becomes 08:00 to 12:00.
        /// </summary>
        public void UpdateSingleOrderTaskWithOrderDates(int orderId, DateTime oldStartDate, DateTime oldFinishDate, DateTime newStartDate, DateTime newFinishDate)
        {
            var tasks = _appointmentManager.GetTasksByOrderId(orderId);
            // No tasks, a null list, or several tasks leave every appointment unchanged.
            if (tasks != null && tasks.Count == 1)
            {
                var onlyTask = tasks.ElementAt(0);
                // The comparison is exact, so a task moved by even a minute from the old order
                // dates takes the clamping path instead.
                if (onlyTask.StartDateTime == oldStartDate && onlyTask.FinishDateTime == oldFinishDate)
                {
                    _myTasksRepo.UpdateOrderAppointmentsWithOrderDates(orderId, newStartDate, newFinishDate);
                }
                else if (onlyTask.StartDateTime < newStartDate || onlyTask.FinishDateTime > newFinishDate)
                {
                    // Each end is clamped separately: a start before the new start is raised and a
                    // finish after the new finish is lowered, while the other end keeps its value.
                    _myTasksRepo.UpdateOrderAppointmentsWithOrderDates(orderId, onlyTask.StartDateTime < newStartDate ? newStartDate : onlyTask.StartDateTime, onlyTask.FinishDateTime > newFinishDate ? newFinishDate : onlyTask.FinishDateTime);
                }
            }
        }
    }
}
