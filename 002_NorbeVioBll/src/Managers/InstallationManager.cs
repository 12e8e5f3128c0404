using NorbeVio.Bll.Converters;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.Enums;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Keeps no mutable state of its own: every field is a readonly dependency set once in the
    /// constructor, so each query goes back to the repositories and managers for current data.
    /// </summary>
    public class InstallationManager : IInstallationManager
    {
        #region Private fields

        private readonly ICustomerManager _customerManager;
        private readonly ICategoryManager _categoryManager;
        /// <summary>
        /// _installationRepository works on stored installation rows for detail models, saving and
        /// tree walks, while _installationListRepository reads VInstallationList rows used for list
        /// screens, subtree queries and the my-equipment path.
        /// </summary>
        private readonly IInstallationRepository _installationRepository;
        private readonly IInstallationListRepository _installationListRepository;
        private readonly IEquipmentTypeRepository _equipmentTypeRepository;
        /// <summary>
        /// Order-to-installation link rows carry a Deleted flag, so a link can be switched off and
        /// later revived instead of being created again.
        /// </summary>
        private readonly IOrderInstallationRepository _orderInstallationRepository;
        private readonly IEquipmentTypeMaterialRepository _equipmentTypeMaterialRepository;
        private readonly IEmployeeManager _employeeManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Only EquipmentListFilterMyEquipment is read from these preferences, to limit or lock
        /// lists by the current employee's preferred-technician assignments.
        /// </summary>
        private readonly ISharedPreferences _preferences;
        private readonly IFileManager _fileManager;
        private readonly IChecklistDefaultRepository _checklistDefaultRepository;
        private readonly IInstallationSLARepository _installationSLARepository;
        /// <summary>
        /// The order and quote repositories are used for the deletability check and to find an
        /// order's own installation id.
        /// </summary>
        private readonly IOrderRepository _orderRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        /// <summary>
        /// The comment table, its list view and the per-installation last-sync rows are kept
        /// separately; deletes and syncs touch the table and sync rows, while reads for display go
        /// through the view.
        /// </summary>
        private readonly IEquipmentCommentRepository _equipmentCommentRepository;
        private readonly IEquipmentCommentListViewRepository _equipmentCommentListViewRepository;
        private readonly IEquipmentCommentLastSyncRepository _equipmentCommentLastSyncRepository;

        #endregion
        #region Constructor

        /// <summary>
        /// Only stores each dependency and makes no calls, so nothing is read until a method runs.
        /// </summary>
        public InstallationManager(IInstallationRepository installationRepository,
            IInstallationListRepository installationListRepository,
            IEquipmentTypeRepository equipmentTypeRepository,
            ISharedPreferences preferences,
            IOrderInstallationRepository orderInstallationRepository,
            ICustomerManager customerManager,
            ICategoryManager categoryManager,
            IEquipmentTypeMaterialRepository equipmentTypeMaterialRepository,
            IEmployeeManager employeeManager,
            ISettingsManager settingsManager,
            IFileManager fileManager,
            IChecklistDefaultRepository checklistDefaultRepository,
            IInstallationSLARepository installationSLARepository,
            IOrderRepository orderRepository,
            IQuoteOrderRepository quoteOrderRepository, 
            IEquipmentCommentRepository equipmentCommentRepository, 
            IEquipmentCommentListViewRepository equipmentCommentListViewRepository,
            IEquipmentCommentLastSyncRepository equipmentCommentLastSyncRepository)
        {
            _customerManager = customerManager;
            _categoryManager = categoryManager;
            _installationRepository = installationRepository;
            _installationListRepository = installationListRepository;
            _equipmentTypeRepository = equipmentTypeRepository;
            _orderInstallationRepository = orderInstallationRepository;
            _equipmentTypeMaterialRepository = equipmentTypeMaterialRepository;
            _settingsManager = settingsManager;
            _preferences = preferences;
            _employeeManager = employeeManager;
            _fileManager = fileManager;
            _checklistDefaultRepository = checklistDefaultRepository;
            _installationSLARepository = installationSLARepository;
            _orderRepository = orderRepository;
            _quoteOrderRepository = quoteOrderRepository;
            _equipmentCommentRepository = equipmentCommentRepository;
            _equipmentCommentListViewRepository = equipmentCommentListViewRepository;
            _equipmentCommentLastSyncRepository = equipmentCommentLastSyncRepository;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ModifyPicture joins this prefix directly to a generated file name; it ends in a
        /// backslash, so no separator is added between the two.
        /// </summary>
        public string FilePathPrefix => "\\Program Files\\velreTia\\Handyman\\Documents\\InstallationPictures\\";

        #endregion

        #region Internal and private methods

        /// <summary>
        /// Only an active link counts: rows with Deleted set are ignored, so a pair that was
        /// removed earlier reads as not linked. DeleteOrderEquipment and UpdateOrderEquipments both
        /// branch on this result.
        /// </summary>
        public bool CheckOrderInstallation(int orderId, int installationId)
        {
            return _orderInstallationRepository.Any(orderInstallation =>
                orderInstallation.FR_Order == orderId 
                && orderInstallation.FR_Installation == installationId
                && orderInstallation.Deleted == false);

        }

        /// <summary>
        /// Adds one link row with a fresh id from the repository and does not look for an existing
        /// row for the same pair, so callers check first. The deleted argument lets
        /// DeleteOrderEquipment store a link that is already removed.
        /// </summary>
        public void CreateOrderInstallation(int orderId, int installationId, bool deleted)
        {
            var orderInstallationId = _orderInstallationRepository.GetNextId();
            OrderInstallation orderInstallationModel = new OrderInstallation()
            {
                ID_OrderInstallation = orderInstallationId,
                FR_Installation = installationId,
                FR_Order = orderId,
                Deleted = deleted
            };

            _orderInstallationRepository.Create(orderInstallationModel);
        }

        public void ChangeOrderEquipment(int orderId, int oldEquipmentId, int newEquipmentId)
        {
            _orderInstallationRepository.ChangeOrderEquipment(orderId, oldEquipmentId, newEquipmentId);
        }

        /// <summary>
        /// When an active link exists, the repository's DeleteOrderEquipment handles it. Otherwise
        /// a new link row already marked Deleted is created, so a removal is recorded even for a
        /// pair that had no active link. The early return keeps the two branches exclusive.
        /// </summary>
        public void DeleteOrderEquipment(int orderId, int equipmentId)
        {
            if (CheckOrderInstallation(orderId, equipmentId))
            {
                _orderInstallationRepository.DeleteOrderEquipment(orderId, equipmentId);
                return;
            }

            CreateOrderInstallation(orderId, equipmentId, true);
        }

        public bool IsChildOf(int installationId, int possibleParentId)
        {
            return _installationRepository.IsChildOf(installationId, possibleParentId);
        }

        /// <summary>
        /// An installation is deletable only when no order and no quote point at it and it is not a
        /// parent of another installation; all three lookups run every time. Example: no orders,
        /// one quote and no children give quoteExists true, so the result is false.
        /// </summary>
        public bool InstallationIsDeletable(int installationId)
        {
            bool orderExists = _orderRepository.Count(order => order.FRInstallation == installationId) > 0;
            bool quoteExists = _quoteOrderRepository.Count(quote => quote.FR_Installation == installationId) > 0;
            bool installationIsParent = _installationRepository.InstallationIsParent(installationId);

            return !orderExists && !quoteExists && !installationIsParent;
        }

        /// <summary>
        /// This is an exact equality match on the whole name as the repository compares it, and a
        /// row of any status counts.
        /// </summary>
        public bool InstallationNameExists(string name)
        {
            return _installationRepository.Get(x => x.InstallationName == name).Any();
        }

        /// <summary>
        /// Same check as InstallationNameExists, but on IdBaksystem.
        /// </summary>
        public bool BackOfficeIdExists(string id)
        {
            return _installationRepository.Get(x => x.IdBaksystem == id).Any();
        }

        public bool EquipmentTypesAreAvailable()
        {
            return _equipmentTypeRepository.EquipmentTypesAreAvailable();
        }

        /// <summary>
        /// Maps every equipment type the repository returns into an EquipmentTypeModel, with no
        /// filter or ordering added here.
        /// </summary>
        public List<EquipmentTypeModel> GetInstallationTypes()
        {
            return _equipmentTypeRepository.Get()
                .Select(equipment =>
                {
                    return new EquipmentTypeModel(equipment);
                })
                .ToList();
        }

        /// <summary>
        /// The list is built synchronously and wrapped in a completed task, so awaiting it adds no
        /// concurrency.
        /// </summary>
        public Task<List<EquipmentTypeModel>> GetInstallationTypesAsync()
        {
            return Task.FromResult(GetInstallationTypes());
        }

        /// <summary>
        /// Keeps only types whose FR_EquipmentType is 0; this list is also computed before the
        /// completed task is returned.
        /// </summary>
        public Task<List<EquipmentTypeModel>> GetTopInstallationTypesAsync()
        {
            return Task.FromResult(_equipmentTypeRepository.Get(equipment => equipment.FR_EquipmentType == 0)
                .Select(equipment => new EquipmentTypeModel(equipment))
                .ToList());
        }

        /// <summary>
        /// Builds picker entries for the installations linked to the order and drops rows whose
        /// ID_Installation is 0. An existing installation gets its compiled display name. A missing
        /// one gets a not-found text, with a separate text when it is the order's own installation
        /// from GetOrderInstallationId.
        /// </summary>
        public List<EquipmentPickerItemModel> GetInstallationLinkedToOrder(int orderId, int selectedInstallationId)
        {
            int orderInstallationId = GetOrderInstallationId(orderId);

            // Settings are fetched inside the projection, once for each existing row, to decide
            // whether the equipment number is shown.
            var result = _installationRepository.GetInstallationLinkedToOrder(orderId)
                .Where(x => x.ID_Installation != 0)
                .Select(x => new EquipmentPickerItemModel(
                    x.ID_Installation,
                    x.InstallationExists ? TextFormatters.CompileEquipmentName(x.IdBaksystem, x.ID_Installation, x.InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber) : (x.ID_Installation == orderInstallationId ? SharedStrings.EquipmentPicker_NotFoundMain : SharedStrings.EquipmentPicker_NotFound),
                    x.EquipmentType,
                    x.InstallationExists))
                .ToList();

            // When there is more than one entry, missing installations are hidden unless they are
            // the selected one, and a single entry is kept even when it is missing. Example:
            // entries 5 (exists), 8 (missing) and 9 (missing) with selectedInstallationId 9 leave
            // 5 and 9.
            if(result.Count > 1)
            {
                result = result
                    .Where(x => x.InstallationExists || x.Id == selectedInstallationId)
                    .ToList();
            }


            return result;
        }


        /// <summary>
        /// Returns the order's own installation id; callers treat 0 as none.
        /// </summary>
        public int GetOrderInstallationId(int orderId)
        {
            return _orderRepository.GetOrderInstallationId(orderId);
        }

        /// <summary>
        /// Returns null when no row has this id. Otherwise it builds the full detail model, which
        /// also loads the parent chain, customer, category, equipment type and preferred
        /// technicians.
        /// </summary>
        public InstallationModel GetInstallationById(int installationId)
        {
            var installation = _installationRepository.GetInstalaltionById(installationId);
            if (installation == null)
            {
                return null;
            }

            return BuildInstallationModel(installation);
        }

        /// <summary>
        /// Builds one predicate step by step and then takes one of two paths. A non-zero orderId
        /// takes precedence: only linked installations are kept and customerId is ignored. Parent,
        /// statuses, new-order settings and the my-equipment preference narrow the result further.
        /// The returned sequence is deferred, so item models are built when the caller enumerates
        /// it.
        /// </summary>
        public IEnumerable<InstallationItemModel> GetInstallations(int? customerId, int? orderId, int? parentInstallationId, SortingInfo sortingInfo, InstallationSearchParameters searchParams, InstallationStatus[] statuses, bool forNewOrder, bool ignoreMyEquipmentFilter = false, bool calculateServiceTasksStatistics = false)
        {
            // This is null when there is no search text, and the later And calls start from that
            // value.
            var predicate = BuildInstallationsWhereExpression(searchParams);
            var orderByExpressions = BuildInstallationsSortingExpressions(sortingInfo);

            List<int> orderInstallations = null;
            // An orderId of 0 is treated the same as no order, so the customer filter applies
            // instead.
            if (orderId.HasValue && orderId != 0)
            {
                // The linked ids are loaded once into a list that the predicate closes over, and
                // the query then tests membership in that list.
                orderInstallations = _installationRepository.GetInstallationIdsLinkedToOrder(orderId.Value).Select(orderInstallation => orderInstallation.FR_Installation).ToList();
                predicate = predicate.And((VInstallationList inst) => orderInstallations.Contains(inst.InstallationId));
                
            }
            else
            {
                if (customerId != null)
                {
                    int temporarlyCustomerId = customerId.Value; // Variable need for predicate expression.
                    predicate = predicate.And((VInstallationList inst) => inst.FR_Kunde == temporarlyCustomerId);
                }
            }

            // A parent id limits the list to the direct children of that installation, matched on
            // FR_Installation.
            if (parentInstallationId != null)
            {
                int temporarlyParentInstallationId = parentInstallationId.Value; // Variable need for predicate expression
                predicate = predicate.And((VInstallationList inst) => inst.FR_Installation == temporarlyParentInstallationId);
            }

            if (statuses != null && statuses.Length > 0)
            {
                // The Select only copies the array into a list; the values are unchanged.
                var dbStatuses = statuses.Select(s => s).ToList();
                // Sites pass the status filter whatever their status, so a Site with an excluded
                // status still appears while equipment must have one of the given statuses.
                predicate = predicate.And((VInstallationList item) => dbStatuses.Contains(item.InstallationStatus) || item.EquipmentType == InstallationType.Site);
            }

            // These two settings apply only when listing candidates for a new order. They add an
            // Equipment-only condition and an active-contract condition, and both can apply at
            // once.
            if (forNewOrder)
            {
                if (_settingsManager.GetSettings().CreateOrdersOnEquipmentOnly)
                {
                    predicate = predicate.And((VInstallationList item) => item.EquipmentType == InstallationType.Equipment);
                }

                if (_settingsManager.GetSettings().CreateOrdersOnSiteEquipmentOnContractOnly)
                {
                    predicate = predicate.And((VInstallationList item) => item.ActiveContract == true);
                }
            }

            // IdAns from settings identifies the current employee, both for the my-equipment
            // filter and for the lock flag below.
            var idAns = _settingsManager.GetSettings().IdAns;
            // With the preference on and a parent given, rows come from
            // GetPrefferedTechnicianInstallations for that parent and the predicate is compiled
            // and run in memory. This path applies neither the sort expressions nor the 100-row
            // limit.
            if (_preferences.EquipmentListFilterMyEquipment && !ignoreMyEquipmentFilter && parentInstallationId != null)
            {
                var installations = _installationListRepository.GetPrefferedTechnicianInstallations(idAns, parentInstallationId.Value);
                if (predicate != null)
                {
                    installations = installations.Where(predicate.Compile());
                }

                // Rows for other technicians are not removed on this path; IsLocked is set instead
                // when neither preferred technician is IdAns. Example: IdAns 12 with preferred
                // technicians 12 and 0 gives IsLocked false, while 4 and 0 give true.
                var lockedInstallationList = installations.Select(entity => BuildInstallationItemModel(entity, entity.FR_PreferredEmployee != idAns && entity.FR_PreferredEmployee2 != idAns));

                return UpdateInstallationModelWithOrderDate(lockedInstallationList, orderId, calculateServiceTasksStatistics);
            }
            else
            {
                // Without a parent, the preference becomes a predicate term, so rows of other
                // technicians are left out rather than shown as locked.
                if (_preferences.EquipmentListFilterMyEquipment && !ignoreMyEquipmentFilter)
                {
                    predicate = predicate.And((VInstallationList v) => v.FR_PreferredEmployee == idAns || v.FR_PreferredEmployee2 == idAns);
                }

                // Order lists are unlimited and every other list is capped at 100 rows. Example: a
                // customer with 250 installations returns at most 100 rows, in the chosen sort
                // order.
                var limit = orderId.HasValue && orderId != 0 ? (int?)null : 100;
                var installationList = _installationListRepository.Get(predicate, orderByExpressions, limit)
                    .Select(entity => BuildInstallationItemModel(entity));

                return UpdateInstallationModelWithOrderDate(installationList, orderId, calculateServiceTasksStatistics);
            }
        }

        /// <summary>
        /// Adds order-specific data to list items only when a non-zero orderId is given, and
        /// otherwise returns the sequence unchanged. Both steps wrap the sequence in further Select
        /// calls that change each item. The changes therefore happen during enumeration, and they
        /// repeat if the caller enumerates the result again.
        /// </summary>
        private IEnumerable<InstallationItemModel> UpdateInstallationModelWithOrderDate(IEnumerable<InstallationItemModel> installationList, int? orderId, bool calculateServiceTasksStatistics)
        {
            var result = installationList;
            if (installationList != null && orderId.HasValue && orderId != 0)
            {
                // The order's own installation is looked up once here; a result of 0 means none,
                // and then no item is marked as the default.
                var defaultInstallation = GetOrderInstallationId(orderId.Value);

                if (defaultInstallation != 0)
                {
                    result = result.Select(item =>
                    {
                        item.IsDefaultOrderInstallation = item.Id == defaultInstallation;
                        return item;
                    });
                }
            }

            if (calculateServiceTasksStatistics && installationList != null && orderId.HasValue && orderId != 0)
            {
                // Statistics for every installation of the order are fetched once, before
                // enumeration, and each item then scans that list for its own id.
                var servicetasksStats = _installationRepository.GetServiceTasksStatistics(orderId.Value);

                if (servicetasksStats != null)
                {
                    result = result.Select(item =>
                    {
                        var serviceTasks = servicetasksStats.FirstOrDefault(serviceTask => serviceTask.ID_Installation == item.Id);
                        if (serviceTasks != null)
                        {
                            item.ServiceTasksCount = serviceTasks.ServiceTasksCount;
                            item.ServiceTasksFinishedCount = serviceTasks.ServiceTasksFinishedCount;
                            // The unfinished count is derived rather than read: 5 tasks with 3
                            // finished give 2. Items without a statistics row keep their existing
                            // counts.
                            item.ServiceTasksUnfinishedCount = item.ServiceTasksCount - item.ServiceTasksFinishedCount;
                            item.ServiceTasksDiscrepanciesCount = serviceTasks.ServiceTasksDiscrepanciesCount;
                        }

                        return item;
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Flattens one list-view row into an item model with the compiled equipment name. Only the
        /// my-equipment path of GetInstallations passes isLocked as true.
        /// </summary>
        private InstallationItemModel BuildInstallationItemModel(VInstallationList installation, bool isLocked = false)
        {
            // HasComments is true when there are new local comments or any server comment date. A
            // null server date reads as DateTime.MinValue through GetValueOrDefault, so null and
            // MinValue both mean no server comments. Settings are fetched once per row for the
            // name format.
            var model = new InstallationItemModel
            {
                Id = installation.InstallationId,
                IdBaksystem = installation.IdBaksystem,
                InstallationName = installation.InstallationName,

                EquipmentType = installation.EquipmentType,
                InstallationOrigin = installation.InstallationOrigin,
                EquipmentName = TextFormatters.CompileEquipmentName(installation.IdBaksystem, installation.InstallationId, installation.InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber),
                SerialNumber = installation.SerialNumber,
                ScanningValue = installation.ScanningValue,
                AddressName = installation.AdresseNavn,
                Address1 = installation.Adresse1,
                StreetNo = installation.Gatenummer,
                Address2 = installation.Adresse2,
                Address3 = installation.Adresse3,
                PostalCode = installation.Postnummer,
                Town = installation.Poststed,
                Address4 = installation.Adresse4,
                CustomerName = installation.KundeNavn,
                ActiveContract = installation.ActiveContract,
                ActiveRepairContract = installation.ActiveRepairContract,
                ActiveServiceContact = installation.ActiveServiceContact,
                CustomerId = installation.FR_Kunde,
                IsLocked = isLocked,
                ParentId = installation.FR_Installation,
                EquipmentPlaced = installation.EquipmentPlaced,
                EquipmentServes = installation.EquipmentServes,
                WarrantyEndDate = installation.WarrantyEndDateDate,
                PreferredTechnician = installation.FR_PreferredEmployee,
                PreferredTechnician2 = installation.FR_PreferredEmployee2,
                Model = installation.Model,
                Manufacturer = installation.Manufacturer,
                LastServiceDate = installation.LastServiceDateDate,
                LastRepairDate = installation.LastRepairDateDate,
                InstallationStatus = installation.InstallationStatus,
                HasComments = installation.HasNewLocalComments || (installation.LastCommentDateServerDate.GetValueOrDefault() != DateTime.MinValue),
            };

            return model;
        }

        /// <summary>
        /// Returns null for null parameters or empty search text. Otherwise the text is lowercased
        /// and split on white space, because an empty separator array makes Split use white-space
        /// characters, and empty pieces are dropped. Each word adds its own AND term, so every word
        /// must match. Example: SearchText "Pump  A12" with SearchIn Name gives the words pump and
        /// a12, and a row matches only if its lowercased name contains both.
        /// </summary>
        private Expression<Func<VInstallationList, bool>> BuildInstallationsWhereExpression(InstallationSearchParameters searchParams)
        {
            if (string.IsNullOrEmpty(searchParams?.SearchText))
            {
                return null;
            }

            string[] oneSearchList = searchParams.SearchText.ToLower().Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
            // The always-true seed gives the And calls a starting point, so a text made only of
            // spaces yields a predicate that matches every row.
            Expression<Func<VInstallationList, bool>> predicate = h => true;

            // In C#, each foreach iteration gets its own oneSearch variable, so every lambda below
            // captures its own word rather than the last one.
            foreach (string oneSearch in oneSearchList)
            {
                switch (searchParams.SearchIn)
                {
                    case InstallationSearchParameters.SearchField.Id:
                        {
                            predicate = predicate.And((VInstallationList inst) => inst.IdBaksystem.ToLower().Contains(oneSearch));
                            break;
                        }
                    case InstallationSearchParameters.SearchField.Name:
                        {
                            predicate = predicate.And((VInstallationList inst) => inst.InstallationName.ToLower().Contains(oneSearch));
                            break;
                        }
                    case InstallationSearchParameters.SearchField.SerialNo:
                        {
                            predicate = predicate.And((VInstallationList inst) => inst.SerialNumber.ToLower().Contains(oneSearch));
                            break;
                        }
                    // Any other SearchIn value searches all the listed text fields, including
                    // customer name and the address parts, with an OR inside each word's term.
                    default:
                        {
                            predicate = predicate.And((VInstallationList inst) =>
                            inst.IdBaksystem.ToLower().Contains(oneSearch)
                            || inst.InstallationName.ToLower().Contains(oneSearch)
                            || inst.SerialNumber.ToLower().Contains(oneSearch)
                            || inst.ScanningValue.ToLower().Contains(oneSearch)
                            || inst.KundeNavn.ToLower().Contains(oneSearch)
                            || inst.AdresseNavn.ToLower().Contains(oneSearch)
                            || inst.Adresse1.ToLower().Contains(oneSearch)
                            || inst.Gatenummer.ToLower().Contains(oneSearch)
                            || inst.Adresse2.ToLower().Contains(oneSearch)
                            || inst.Adresse3.ToLower().Contains(oneSearch)
                            || inst.Postnummer.ToLower().Contains(oneSearch)
                            || inst.Poststed.ToLower().Contains(oneSearch)
                            || inst.Adresse4.ToLower().Contains(oneSearch));
                            break;
                        }
                }
            }

            return predicate;
        }

        /// <summary>
        /// Maps the chosen sorting field to order expressions. An unknown SortingId leaves the list
        /// empty, so no ordering is supplied from here.
        /// </summary>
        private List<OrderByExpression<VInstallationList>> BuildInstallationsSortingExpressions(SortingInfo sortingInfo)
        {
            // Anything other than Ascending sorts descending.
            var sortingOrderAsc = SortingOrder.Ascending.Equals(sortingInfo.SortingOrder);
            List<OrderByExpression<VInstallationList>> orderByExpressions = new List<OrderByExpression<VInstallationList>>();

            switch (sortingInfo.SortingId)
            {
                case SortingFieldId.InstallationList_Name:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.InstallationName, sortingOrderAsc));
                    break;

                // Customer and address sorting add fixed tie-breakers that ignore the chosen
                // direction: equipment type descending, then installation name ascending.
                case SortingFieldId.InstallationList_Customer:
                    {
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.KundeNavn, sortingOrderAsc));
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.EquipmentType, false));
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.InstallationName, true));
                        break;
                    }

                case SortingFieldId.InstallationList_Address:
                    {
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.SortAddress, sortingOrderAsc));
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.EquipmentType, false));
                        orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.InstallationName, true));
                        break;
                    }

                case SortingFieldId.InstallationList_Placed:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.EquipmentPlaced, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_Serves:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.EquipmentServes, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_Model:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.Model, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_SerialNumber:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.SerialNumber, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_ScanningValue:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.ScanningValue, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_Warranty:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.WarrantyEndDate, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_LastService:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.LastServiceDate, sortingOrderAsc));
                    break;

                case SortingFieldId.InstallationList_LastRepair:
                    orderByExpressions.Add(new OrderByExpression<VInstallationList>(o => o.LastRepairDate, sortingOrderAsc));
                    break;
            }

            return orderByExpressions;
        }

        /// <summary>
        /// Reads the list view, so this answers from the same rows the installation lists show.
        /// </summary>
        public bool CustomerHasInstallations(int customerId)
        {
            return _installationListRepository.Any(installation => installation.FR_Kunde == customerId);
        }

        /// <summary>
        /// The projection is deferred, so each repository row becomes an
        /// InstallationServiceLevelModel only when the caller enumerates.
        /// </summary>
        public IEnumerable<InstallationServiceLevelModel> GetServiceLevelsForEquipmentContract(int equipmentId, int contractId)
        {
            return _installationRepository.GetServiceLevelsForEquipmentContract(equipmentId, contractId).Select(x => new InstallationServiceLevelModel(x));
        }

        /// <summary>
        /// Returns null when no service level has this id, instead of wrapping a missing row.
        /// </summary>
        public InstallationServiceLevelModel GetServiceLevel(int fkInstallationServiceLevel)
        {
            var installationServiceLevel = _installationSLARepository.FirstOrDefault(model => model.ID_InstallationServiceLevel == fkInstallationServiceLevel);

            if (installationServiceLevel == null)
            {
                return null;
            }
            return new InstallationServiceLevelModel(installationServiceLevel);
        }

        /// <summary>
        /// Filters case-insensitively in memory on name, serial number, scanning value and the
        /// short-date text of the last service or repair date, and skips empty fields instead of
        /// matching them. The date text uses the current culture's short date format. A null or
        /// empty searchText returns the collection as given.
        /// </summary>
        private IEnumerable<InstallationModel> Filter(IEnumerable<InstallationModel> collection, string searchText)
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                Expression<Func<InstallationModel, bool>> predicate = x =>
                (!string.IsNullOrEmpty(x.InstallationName) && x.InstallationName.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) ||
                (!string.IsNullOrEmpty(x.SerialNumber) && x.SerialNumber.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) ||
                (!string.IsNullOrEmpty(x.ScanningValue) && x.ScanningValue.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) ||
                (x.LastServiceDate != default(DateTime?) && x.LastServiceDate.Value.ToShortDateString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1) ||
                (x.LastRepairDate != default(DateTime?) && x.LastRepairDate.Value.ToShortDateString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1);
                return collection.Where(predicate.Compile());
            }
            return collection;
        }

        /// <summary>
        /// Resolves each non-zero foreign key through its manager or repository, and a key of 0
        /// gives null. The parent is built by calling this method again, so the whole ancestor
        /// chain is loaded with one set of lookups per level. Example: equipment under a site under
        /// a top-level site loads three rows, each with its own customer, category and type
        /// lookups.
        /// </summary>
        private InstallationModel BuildInstallationModel(Installation installation)
        {
            // PictureChanged and PictureExistsOnServer are integers that Convert.ToBoolean turns
            // into booleans, where any non-zero value is true. Address is preformatted from the
            // separate address parts.
            var model = new InstallationModel()
            {
                InstallationName = installation.InstallationName,
                Id = installation.ID_Installation,
                BackSystemId = installation.IdBaksystem,
                EquipmentType = installation.EquipmentType,
                InstallationOrigin = (InstallationOriginType)installation.InstallationOrigin,
                EquipmentName = TextFormatters.CompileEquipmentName(installation.IdBaksystem, installation.ID_Installation, installation.InstallationName, _settingsManager.GetSettings().DisplayEquipmentNumber),
                Manufacturer = installation.Manufacturer,
                Model = installation.Model,
                SerialNumber = installation.SerialNumber,
                ScanningValue = installation.ScanningValue,
                EquipmentPlaced = installation.EquipmentPlaced,
                EquipmentServes = installation.EquipmentServes,
                ManufacturingDate = installation.ManufacturingDateDate,
                InstallationDate = installation.InstalledDateDate,
                LastServiceDate = installation.LastServiceDateDate,
                LastRepairDate = installation.LastRepairDateDate,
                WarrantyStartDate = installation.WarrantyStartDateDate,
                WarrantyPeriod = installation.WarrantyPeriod,
                Comment = installation.Comment,
                PreferredTechnician = installation.FR_PreferredEmployee != 0 ? _employeeManager.GetEmployeeById(installation.FR_PreferredEmployee) : null,
                PreferredTechnician2 = installation.FR_PreferredEmployee2 != 0 ? _employeeManager.GetEmployeeById(installation.FR_PreferredEmployee2) : null,
                ParentInstallation = installation.FR_Installation != 0 ? BuildInstallationModel(_installationRepository.GetInstalaltionById(installation.FR_Installation)) : null,
                Customer = installation.FR_Kunde != 0 ? _customerManager.GetCustomer(installation.FR_Kunde) : null,
                Category = installation.FR_Kategori != 0 ? _categoryManager.GetCategory(installation.FR_Kategori) : null,
                EquipmentTypeModel = installation.FR_EquipmentType != 0 ? new EquipmentTypeModel(_equipmentTypeRepository.FirstOrDefault(equipmentType => equipmentType.ID_EquipmentType == installation.FR_EquipmentType)) : null,
                DefaultCategoryId = installation.DefaultCategory1RO,
                Extra1CategoryId = installation.DefaultCategory0RO,
                Extra2CategoryId = installation.DefaultCategory999RO,
                DefaultPriorityCategoryId = installation.DefaultCategory10RO,
                DefaultMessage = installation.DefaultMeldingRO,
                Status = installation.InstallationStatus,
                Requisition = installation.DefaultRekvisisjonRO,
                MainOrder = installation.DefaultHovedordreRO,
                CustomerReference = installation.DefaultKunderefRO,
                DefaultEmployeeId = installation.FR_Ansatte,
                Longitude = installation.Longitude,
                Latitude = installation.Latitude,
                AddressName = installation.AdresseNavn,
                Address1 = installation.Adresse1,
                Address2 = installation.Adresse2,
                Address3 = installation.Adresse3,
                Address4 = installation.Adresse4,
                PostalNumber = installation.Postnummer,
                PostalPlace = installation.Poststed,
                Country = installation.Land,
                StreetNumber = installation.Gatenummer,
                PicturePath = installation.PictureFilePath,
                IsPictureChanged = Convert.ToBoolean(installation.PictureChanged),
                IsPictureExistsOnServer = Convert.ToBoolean(installation.PictureExistsOnServer),
                TravelDistance = installation.TravelDistance,
                EstimatedTravelTime = installation.EstimatedTravelTime,
                LastCommentDateServerDate = installation.LastCommentDateServerDate,
                Changed = installation.Changed,
                Address = TextFormatters.FormatAddress(installation.AdresseNavn, installation.Adresse1, installation.Gatenummer, 
                                                       installation.Adresse2, installation.Adresse3, installation.Postnummer, 
                                                       installation.Poststed, installation.Adresse4, true, false, true, true)
            };

            return model;
        }

        /// <summary>
        /// A MaterialInstallation is passed where an Installation is expected, so the shared fields
        /// come from BuildInstallationModel and only the article lists are added.
        /// </summary>
        private InstallationModel BuildModelFromMaterialInstallation(MaterialInstallation materialInstallation)
        {
            var model = BuildInstallationModel(materialInstallation);
            model.Articles = materialInstallation.Articles;
            model.InstalledArticles = materialInstallation.InstalledArticles;
            return model;
        }

        /// <summary>
        /// Shares the base mapping the same way and then copies the task and discrepancy counts.
        /// </summary>
        private InstallationModel BuildModelFromServiceTaskInstallation(ServiceTaskInstallation serviceTaskInstallation)
        {
            var model = BuildInstallationModel(serviceTaskInstallation);
            model.Tasks = serviceTaskInstallation.Tasks;
            model.Discrepancies = serviceTaskInstallation.Discrepancies;
            model.FinishedTasks = serviceTaskInstallation.FinishedTasks;
            model.UnfinishedTasks = serviceTaskInstallation.UnfinishedTasks;
            return model;
        }

        /// <summary>
        /// Status must match exactly. With onlyEquipmtent false every installation type counts, and
        /// with true only Equipment does.
        /// </summary>
        public bool CustomerHasInstallations(int customerId, bool onlyEquipmtent, InstallationStatus status)
        {
            return _installationRepository.Any(installation => installation.FR_Kunde == customerId && (!onlyEquipmtent || installation.EquipmentType == InstallationType.Equipment) && installation.InstallationStatus == status);
        }

        /// <summary>
        /// Same as the overload above, but with any status.
        /// </summary>
        public bool CustomerHasInstallations(int customerId, bool onlyEquipmtent)
        {
            return _installationRepository.Any(installation => installation.FR_Kunde == customerId && (!onlyEquipmtent || installation.EquipmentType == InstallationType.Equipment));
        }

        public bool HasOrderRelatedEntries(int installationId)
        {
            return _installationRepository.HasOrderRelatedEntries(installationId);
        }

        /// <summary>
        /// Does nothing when the id is unknown. Otherwise it removes the installation row, then
        /// every comment for it, since false means synced and unsynced alike, and then its comment
        /// last-sync row if there is one.
        /// </summary>
        public void DeleteInstallation(int installationId)
        {
            var installation = _installationRepository.FirstOrDefault(item => item.ID_Installation == installationId);
            if(installation != null)
            {
                _installationRepository.Remove(installation);

                // delete all comments for equipment
                DeleteAllEquipmentComments(installationId, false);
                Dal.Models.EquipmentCommentLastSync commentLastSync = _equipmentCommentLastSyncRepository.FirstOrDefault(item => item.FR_Installation == installationId);
                if(commentLastSync != null)
                {
                    _equipmentCommentLastSyncRepository.Remove(commentLastSync);
                }
            }
        }

        /// <summary>
        /// The stored picture path is read before Update because the entity written there carries
        /// the model's path. The old file is deleted only when a path was stored and the model now
        /// has a different one. WarrantyPeriod is copied here because
        /// CreateInstallationEntityFromModel does not copy it.
        /// </summary>
        public void SaveInstallation(InstallationModel installationModel)
        {
            var oldPicturePath = GetPicturePath(installationModel.Id);
            if (!string.IsNullOrEmpty(oldPicturePath) && installationModel.PicturePath != oldPicturePath)
            {
                _fileManager.DeleteFile(oldPicturePath);
            }

            var installation = CreateInstallationEntityFromModel(installationModel);
            installation.WarrantyPeriod = installationModel.WarrantyPeriod;

            _installationRepository.Update(installation);
        }

        /// <summary>
        /// The id from GetNextId replaces the model's id. When an equipment type is given, its id,
        /// manufacturer, model and warranty period overwrite the values copied from the model.
        /// Without a type, WarrantyPeriod keeps the new entity's value. Returns the new id.
        /// </summary>
        public int CreateInstallation(InstallationModel installationModel)
        {
            var installation = CreateInstallationEntityFromModel(installationModel);
            installation.ID_Installation = _installationRepository.GetNextId();

            if (installationModel.EquipmentTypeModel != null)
            {
                //only on create, set InstallationModel values from EquipmentTypeModel
                installation.FR_EquipmentType = installationModel.EquipmentTypeModel.Id;
                installation.Manufacturer = installationModel.EquipmentTypeModel.Manufacturer;
                installation.Model = installationModel.EquipmentTypeModel.Model;
                installation.WarrantyPeriod = installationModel.EquipmentTypeModel.WarrantyPeriod;
            }

            _installationRepository.Create(installation);

            return installation.ID_Installation;
        }

        /// <summary>
        /// parentInstallationId selects the scope. Null gives the rows of the root's subtree minus
        /// installationId itself, 0 gives only the root row, and any other value gives the direct
        /// children of that parent. Example: for installation 7 under site 3, which has no parent,
        /// null returns site 3's subtree rows except 7, and 0 returns site 3 alone.
        /// </summary>
        public IEnumerable<InstallationItemModel> GetInstallationsFromSubtree(int installationId, int? parentInstallationId, InstallationSearchParameters searchParameters)
        {
            var rootInstallation = GetRootInstallation(installationId);

            var predicateExpression = BuildInstallationsWhereExpression(searchParameters);

            IEnumerable<VInstallationList> installations;

            if (parentInstallationId == null)
            {
                // On this path the search predicate is compiled and applied in memory after the
                // subtree is loaded.
                installations = GetAllSubtreeInstallations(rootInstallation, installationId, predicateExpression?.Compile());
            }
            else
            {
                // The cast on the first branch gives the conditional expression a type, so the
                // second lambda converts to the same expression type.
                Expression<Func<VInstallationList, bool>> predicate = parentInstallationId == 0
                    ? (Expression<Func<VInstallationList, bool>>)(list => list.InstallationId == rootInstallation.InstallationId)
                    : list => list.FR_Installation == parentInstallationId;
                if (predicateExpression != null)
                {
                    // The search terms are combined in front of the scope condition before the
                    // repository query.
                    predicate = predicateExpression.And(predicate);
                }
                installations = _installationListRepository.Get(predicate);
            }

            return installations.Select(entity => BuildInstallationItemModel(entity));
        }

        /// <summary>
        /// Walks up FR_Installation until it reaches a row whose parent is 0, and that row is the
        /// root. Example: 7 has parent 3 and 3 has parent 0, so two lookups return row 3. An
        /// installation whose parent is 0 is its own root.
        /// </summary>
        private VInstallationList GetRootInstallation(int installationId)
        {
            VInstallationList installation;
            do
            {
                installation = _installationListRepository.FindById(installationId);
                installationId = installation.FR_Installation;
            }
            while (installationId != 0);

            return installation;
        }

        /// <summary>
        /// The ignored id is removed at most once from the loaded list, and the predicate, if any,
        /// is then applied lazily through Where.
        /// </summary>
        private IEnumerable<VInstallationList> GetAllSubtreeInstallations(VInstallationList parentInstallation, int ignoredInstallationId, Func<VInstallationList, bool> predicate)
        {
            var allInstallations = _installationListRepository.GetAllSubtreeInstallations(parentInstallation.InstallationId).ToList();
            var ignoredInstallation = allInstallations.FirstOrDefault(list => list.InstallationId == ignoredInstallationId);

            if (ignoredInstallation != null)
            {
                allInstallations.Remove(ignoredInstallation);
            }

            if (predicate != null)
            {
                return allInstallations.Where(predicate);
            }

            return allInstallations;
        }

        /// <summary>
        /// Returns null for an unknown id. The single item is wrapped in a list so that the
        /// default-installation and statistics logic can be reused, and a null orderId skips both.
        /// </summary>
        public InstallationItemModel GetInstallationListItemById(int installationId, int? orderId = null, bool calculateServiceTasksStatistics = false)
        {
            var entity = _installationListRepository.FirstOrDefault(x => x.InstallationId == installationId);
            if (entity == null)
            {
                return null;
            }

            var model = new List<InstallationItemModel>() { BuildInstallationItemModel(entity) };
            var updatedModel = UpdateInstallationModelWithOrderDate(model, orderId, calculateServiceTasksStatistics);
            return updatedModel.FirstOrDefault();

        }

        /// <summary>
        /// Loads the stored entity by the model's id, or starts a new one with that id, and copies
        /// the model onto it. Changed is set to 1 and FR_Ansatte to the current employee's IdAns on
        /// every save. A null preferred technician is written as 0.
        /// </summary>
        private Installation CreateInstallationEntityFromModel(InstallationModel installationModel)
        {
            var installation = _installationRepository.GetInstalaltionById(installationModel.Id);

            if (installation == null)
            {
                // it's a new item.
                installation = new Installation()
                {
                    ID_Installation = installationModel.Id,
                };
            }

            installation.InstallationName = installationModel.InstallationName;
            installation.InstallationStatus = installationModel.Status;
            installation.InstalledDateDate = installationModel.InstallationDate;
            installation.LastServiceDateDate = installationModel.LastServiceDate;
            installation.LastRepairDateDate = installationModel.LastRepairDate;
            installation.WarrantyStartDateDate = installationModel.WarrantyStartDate;
            installation.Comment = installationModel.Comment;
            installation.FR_PreferredEmployee = installationModel.PreferredTechnician != null ? installationModel.PreferredTechnician.Id : 0;
            installation.FR_PreferredEmployee2 = installationModel.PreferredTechnician2 != null ? installationModel.PreferredTechnician2.Id : 0;
            installation.Changed = 1;
            installation.EquipmentType = installationModel.EquipmentType;

            installation.FR_Ansatte = _settingsManager.GetSettings().IdAns;
            installation.AdresseNavn = installationModel.AddressName;
            installation.Adresse1 = installationModel.Address1;
            installation.Gatenummer = installationModel.StreetNumber;
            installation.Adresse2 = installationModel.Address2;
            installation.Adresse3 = installationModel.Address3;
            installation.Postnummer = installationModel.PostalNumber;
            installation.Poststed = installationModel.PostalPlace;
            installation.Adresse4 = installationModel.Address4;
            installation.Land = installationModel.Country;
            installation.Longitude = installationModel.Longitude;
            installation.Latitude = installationModel.Latitude;
            installation.TravelDistance = installationModel.TravelDistance;
            installation.EstimatedTravelTime = installationModel.EstimatedTravelTime;

            installation.InstallationStatus = installationModel.Status;
            installation.InstalledDateDate = installationModel.InstallationDate;
            installation.InstallationOrigin = (int)installationModel.InstallationOrigin;
            installation.IdBaksystem = installationModel.BackSystemId;
            installation.Manufacturer = installationModel.Manufacturer;
            installation.Model = installationModel.Model;
            installation.SerialNumber = installationModel.SerialNumber;
            installation.ScanningValue = installationModel.ScanningValue;
            installation.EquipmentPlaced = installationModel.EquipmentPlaced;
            installation.EquipmentServes = installationModel.EquipmentServes;
            installation.ManufacturingDateDate = installationModel.ManufacturingDate;
            installation.PictureFilePath = installationModel.PicturePath;
            installation.PictureExistsOnServer = Convert.ToInt32(installationModel.IsPictureExistsOnServer);
            installation.PictureChanged = Convert.ToInt32(installationModel.IsPictureChanged);

            // Parent, category and customer are written only when the model holds them, so a null
            // there keeps the stored link rather than clearing it.
            if (installationModel.ParentInstallation != null)
            {
                installation.FR_Installation = installationModel.ParentInstallation.Id;
            }

            if (installationModel.Category != null)
            {
                installation.FR_Kategori = installationModel.Category.Id;
            }

            // The customer's name and backoffice id are copied along with its key, so the entity
            // carries them as well as the reference.
            if (installationModel.Customer != null)
            {
                installation.FR_Kunde = installationModel.Customer.Id;
                installation.KundeNavn = installationModel.Customer.CustomerName;
                installation.KundeId = installationModel.Customer.BackofficeId;
            }

            // This date is copied even when null, so a null in the model clears the stored date;
            // DeleteEquipmentComment relies on this to reset it.
            installation.LastCommentDateServerDate = installationModel.LastCommentDateServerDate;

            return installation;
        }

        /// <summary>
        /// A null equipment type gives false without a query.
        /// </summary>
        public bool EquipmentTypeHasMaterial(EquipmentTypeModel equipmentType)
        {
            if (equipmentType != null)
            {
                return _equipmentTypeMaterialRepository.Any(typeMaterial => typeMaterial.FR_EquipmentType == equipmentType.Id);
            }
            return false;
        }

        /// <summary>
        /// Starts from the parent, never from the installation itself, and climbs until it finds a
        /// Site. Returns null when there is no parent or when a lookup returns null before a Site
        /// is reached. Example: equipment 7 under equipment 5 under site 3 checks 5, then 3, and
        /// returns the model for 3.
        /// </summary>
        public InstallationModel GetParentSite(InstallationModel installation)
        {
            if (installation.ParentInstallation != null)
            {
                Installation parentInstallation = _installationRepository.GetInstalaltionById(installation.ParentInstallation.Id);
                while (parentInstallation != null && parentInstallation.EquipmentType != InstallationType.Site)
                {
                    parentInstallation = _installationRepository.GetInstalaltionById(parentInstallation.FR_Installation);
                }

                if (parentInstallation != null)
                {
                    return BuildInstallationModel(parentInstallation);
                }
            }

            return null;
        }

        /// <summary>
        /// The synchronous file lookup is wrapped in a completed task.
        /// </summary>
        public Task<File> GetPicture(string picturePath)
        {
            return Task.FromResult(_fileManager.GetFileByPath(picturePath));
        }

        /// <summary>
        /// Stores the picture through the file manager and, on success, points the model at the
        /// resulting path and sets IsPictureChanged. Nothing is written to the installation here,
        /// so SaveInstallation must follow for the change to persist. Returns false when the file
        /// manager returns null.
        /// </summary>
        public Task<bool> ModifyPicture(InstallationModel installation, byte[] picture)
        {
            var file = new File()
            {
                FilePath = FilePathPrefix + string.Format("I{0:yyyy}{0:MM}{0:dd}{0:HH}{0:mm}{0:ss}.jpg", DateTime.Now),
                Size = picture.Length,
                Content = picture,
                LastWriteTimeDt = DateTime.Now
            };
            var filepath = _installationRepository.GetInstalaltionById(installation.Id).PictureFilePath;

            // With no stored path, a path already set on the model is updated in place, and
            // otherwise a new file is created.
            if (string.IsNullOrEmpty(filepath))
            {
                file = !string.IsNullOrEmpty(installation.PicturePath) ? _fileManager.UpdateFile(installation.PicturePath, file) : _fileManager.CreateFile(file);
            }
            else
            {
                // With a stored path, the model's path is updated only when it is set and differs
                // from the stored one. When the two match, a new file is created instead, and
                // SaveInstallation later deletes the stored file because the model then points
                // elsewhere.
                file = (filepath != installation.PicturePath) && !string.IsNullOrEmpty(installation.PicturePath) ? _fileManager.UpdateFile(installation.PicturePath, file) : _fileManager.CreateFile(file);
            }

            if (file == null)
            {
                return Task.FromResult(false);
            }

            installation.PicturePath = file.FilePath;
            installation.IsPictureChanged = true;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns an empty string, never null, when the installation or its path is missing;
        /// SaveInstallation relies on this to skip deletion.
        /// </summary>
        public string GetPicturePath(int installationId)
        {
            return _installationRepository.GetInstalaltionById(installationId)?.PictureFilePath ?? string.Empty;
        }

        /// <summary>
        /// Blocked when the equipment type has linked material, when a checklist default for the
        /// category has OrderTypeIO set, or when the setting disallows installation orders.
        /// Otherwise it is allowed.
        /// </summary>
        public bool CanCreateInstallationOrder(int equipmentType, int category)
        {
            if (_equipmentTypeMaterialRepository.Any((material => material.FR_EquipmentType == equipmentType))
                || _checklistDefaultRepository.Any((checklistDefault => checklistDefault.OrderTypeIO == true && checklistDefault.FR_Kategori == category))
                || _settingsManager.GetSettings().OrderAllowToCreateInstallationOrders == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the list view for any row whose parent is this id.
        /// </summary>
        public bool HasChildInstallations(int installationId)
        {
            return _installationListRepository.Any(list => list.FR_Installation == installationId);
        }

        public int GetEquipmentCountForOrder(int orderId)
        {
            return _installationRepository.GetEquipmentCount(orderId, false);
        }

        /// <summary>
        /// A null or 0 customer is counted by passing null as the predicate instead of a customer
        /// filter.
        /// </summary>
        public int GetEquipmentCount(int? frCustomer)
        {
            if(frCustomer.HasValue && frCustomer != 0)
            {
                return _installationRepository.Count(item => item.FR_Kunde == frCustomer);
            }

            return _installationRepository.Count(null);
        }

        /// <summary>
        /// Needs RegelNyeOrdre to be 0 or 2 and an existing installation that is not ToBeScrapped,
        /// WrittenOff or Scrapped; a Site is also refused when CreateOrdersOnEquipmentOnly is set.
        /// Example: RegelNyeOrdre 1 refuses whatever the installation's status.
        /// </summary>
        public bool CanCreateRepairOrderForInstallation(int installationId)
        {
            var connectedToInstallationOrder = _settingsManager.GetSettings().RegelNyeOrdre == 0 || _settingsManager.GetSettings().RegelNyeOrdre == 2;
            var installation = _installationRepository.GetInstalaltionById(installationId);
            var installationStatusOk = !(installation == null
                                         || installation.InstallationStatus == InstallationStatus.ToBeScrapped
                                         || installation.InstallationStatus == InstallationStatus.WrittenOff
                                         || installation.InstallationStatus == InstallationStatus.Scrapped
                                         || (installation.EquipmentType == InstallationType.Site && _settingsManager.GetSettings().CreateOrdersOnEquipmentOnly));

            if (!connectedToInstallationOrder || !installationStatusOk)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Either model may be given, and when both are, installationModel's status and type are
        /// used. Both null return false. Quotes need QuoteCreateAllowed and
        /// QuoteAllowOnRepairOrders, plus the same status and Site rules as repair orders.
        /// </summary>
        public bool CanCreateRepairQuoteForInstallation(InstallationModel installationModel, InstallationItemModel installationItemModel)
        {
            if (installationModel == null && installationItemModel == null)
            {
                return false;
            }

            var installationStatus = installationModel != null ? installationModel.Status : installationItemModel.InstallationStatus;
            var equipmentType = installationModel != null ? installationModel.EquipmentType : installationItemModel.EquipmentType;
            if (!_settingsManager.GetSettings().QuoteCreateAllowed
                || !_settingsManager.GetSettings().QuoteAllowOnRepairOrders
                || installationStatus == InstallationStatus.ToBeScrapped
                || installationStatus == InstallationStatus.Scrapped
                || installationStatus == InstallationStatus.WrittenOff
                || (equipmentType == InstallationType.Site && _settingsManager.GetSettings().CreateOrdersOnEquipmentOnly))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocked by either quote setting, a missing installation, ToBeScrapped or Scrapped
        /// status, or a Site while CreateOrdersOnEquipmentOnly is set.
        /// </summary>
        public bool CanCreateInstallationQuoteForInstallation(int installationId)
        {
            var installation = _installationRepository.GetInstalaltionById(installationId);

            if (!_settingsManager.GetSettings().QuoteCreateAllowed
                || !_settingsManager.GetSettings().QuoteAllowOnInstallationOrders
                || installation == null
                || installation.InstallationStatus == InstallationStatus.ToBeScrapped
                || installation.InstallationStatus == InstallationStatus.Scrapped
                || (installation.EquipmentType == InstallationType.Site && _settingsManager.GetSettings().CreateOrdersOnEquipmentOnly))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Combines the RegelNyeOrdre rule of repair orders with
        /// OrderAllowToCreateInstallationOrders and the same status and Site checks as installation
        /// quotes.
        /// </summary>
        public bool CanCreateInstallationOrderForInstallation(int installationId)
        {
            var installation = _installationRepository.GetInstalaltionById(installationId);

            if (!(_settingsManager.GetSettings().RegelNyeOrdre == 0 || _settingsManager.GetSettings().RegelNyeOrdre == 2)
                || installation == null
                || installation.InstallationStatus == InstallationStatus.ToBeScrapped
                || installation.InstallationStatus == InstallationStatus.Scrapped
                || (installation.EquipmentType == InstallationType.Site && _settingsManager.GetSettings().CreateOrdersOnEquipmentOnly)
                || (!_settingsManager.GetSettings().OrderAllowToCreateInstallationOrders))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only adds links and never removes any. For each id without an active link, a
        /// soft-deleted row is revived by clearing Deleted, and otherwise a new row is created. A
        /// null list does nothing, and ids that are already linked are left alone.
        /// </summary>
        public void UpdateOrderEquipments(List<int> newInstallations, int orderId)
        {
            newInstallations?.ForEach(installation =>
            {
                if (!CheckOrderInstallation(orderId, installation))
                {
                    var installationOrderModel = _orderInstallationRepository.FirstOrDefault(orderInstallation => orderInstallation.FR_Order == orderId && orderInstallation.FR_Installation == installation);

                    if (installationOrderModel != null)
                    {
                        installationOrderModel.Deleted = false;
                        _orderInstallationRepository.Update(installationOrderModel);
                    }
                    else
                    {
                        CreateOrderInstallation(orderId, installation, false);
                    }
                }
            });
        }

        public bool EquipmentExists(int equipmentId)
        {
            return _installationRepository.EquipmentExists(equipmentId);
        }

        public bool OrderContainsEntriesLinkedToEquipment(int orderId, int equipmentId)
        {
            return _orderInstallationRepository.OrderContainsEntriesLinkedToEquipment(orderId, equipmentId);
        }

        public bool InstallationHasContract(int installationId)
        {
            return _installationRepository.InstallationHasContract(installationId);
        }

        /// <summary>
        /// Comments flagged Remove are hidden, so a comment deleted locally but still in the table
        /// no longer shows.
        /// </summary>
        public List<VEquipmentCommentList> GetEquipmentComments(int equipmentId)
        {
            return _equipmentCommentListViewRepository.Get(x => x.FR_Installation == equipmentId && x.ChangeFlag != (int)Dal.Enums.EquipmentCommentChangeFlag.Remove).ToList();
        }

        public VEquipmentCommentList GetEquipmentCommentListView(int commentId)
        {
            return _equipmentCommentListViewRepository.FirstOrDefault(x => x.ID_EquipmentComment == commentId);
        }

        /// <summary>
        /// Returns null for an unknown id; a null creation date becomes DateTime.MinValue through
        /// GetValueOrDefault.
        /// </summary>
        public EquipmentCommentModel GetEquipmentCommentModel(int commentId)
        {
            var commentDal = _equipmentCommentRepository.FirstOrDefault(x => x.ID_EquipmentComment == commentId);
            if(commentDal != null)
            {
                return new EquipmentCommentModel()
                {
                    CommentId = commentDal.ID_EquipmentComment,
                    Text = commentDal.CommentMessage,
                    InstallationId = commentDal.FR_Installation,
                    EmployeeId = commentDal.FR_Ansatte,
                    CreationDate = commentDal.CreationDateConverted.GetValueOrDefault(),
                    IsInternal = commentDal.IsInternal
                };
            }

            return null;
        }

        /// <summary>
        /// Works by CommentId. An unknown id gets a fresh id from GetNextId and is created, and the
        /// model's id is not used. A known comment is overwritten and flagged Edit, while new
        /// comments are given no ChangeFlag here.
        /// </summary>
        public void SaveEquipmentCommentModel(EquipmentCommentModel model)
        {
            var commentDal = _equipmentCommentRepository.FirstOrDefault(x => x.ID_EquipmentComment == model.CommentId);
            bool isNewComment = false;

            if(commentDal == null)
            {
                commentDal = new Dal.Models.EquipmentComment();
                commentDal.ID_EquipmentComment = _equipmentCommentRepository.GetNextId();
                isNewComment = true;
            }

            commentDal.CommentMessage = model.Text;
            commentDal.CreationDateConverted = model.CreationDate;
            commentDal.FR_Ansatte = model.EmployeeId;
            commentDal.FR_Installation = model.InstallationId;
            commentDal.IsInternal = model.IsInternal;

            if(isNewComment)
            {
                _equipmentCommentRepository.Create(commentDal);
            }
            else
            {
                commentDal.ChangeFlag = Dal.Enums.EquipmentCommentChangeFlag.Edit;
                _equipmentCommentRepository.Update(commentDal);
            }
        }

        /// <summary>
        /// An unknown id does nothing. A comment with a negative id is removed outright, while any
        /// other comment is only flagged Remove and updated.
        /// </summary>
        public void DeleteEquipmentComment(int commentId)
        {
            var comment = _equipmentCommentRepository.FirstOrDefault(x => x.ID_EquipmentComment == commentId);
            if(comment != null)
            {
                if(comment.ID_EquipmentComment < 0)
                {
                    _equipmentCommentRepository.Remove(comment);
                }
                else
                {
                    comment.ChangeFlag = Dal.Enums.EquipmentCommentChangeFlag.Remove;
                    _equipmentCommentRepository.Update(comment);
                }

                // After that, when the installation has no comments left other than those flagged
                // Remove, its server comment date may be cleared.
                if (_equipmentCommentRepository.Count(eqComment => eqComment.ChangeFlag != Dal.Enums.EquipmentCommentChangeFlag.Remove && eqComment.FR_Installation == comment.FR_Installation) == 0)
                {
                    var equipmentModel = GetInstallationById(comment.FR_Installation);
                    if(equipmentModel != null && equipmentModel.LastCommentDateServerDate != null)
                    {
                        var equipmentLastSyncDateTime = GetEquipmentLastSyncDateTime(comment.FR_Installation);
                        // The date is cleared only when it is not later than the last sync time. A
                        // null sync time makes the lifted <= comparison false, so nothing is
                        // cleared then. SaveInstallation rewrites the whole entity, which also
                        // sets Changed and FR_Ansatte.
                        if(equipmentModel.LastCommentDateServerDate <= equipmentLastSyncDateTime)
                        {
                            equipmentModel.LastCommentDateServerDate = null;
                            SaveInstallation(equipmentModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps one last-sync row per installation, keyed by FR_Installation: it creates the row
        /// when none exists and otherwise updates its time. A new row is given no explicit id here.
        /// </summary>
        public void SetEquipmentLastSyncDateTime(int equipmentId, DateTime dateTime)
        {
            var commentLastSyncDal = _equipmentCommentLastSyncRepository.FirstOrDefault(item => item.FR_Installation == equipmentId);
            if(commentLastSyncDal == null)
            {
                commentLastSyncDal = new Dal.Models.EquipmentCommentLastSync();
                commentLastSyncDal.FR_Installation = equipmentId;
                commentLastSyncDal.LastSyncDateTimeEx = dateTime;
                _equipmentCommentLastSyncRepository.Create(commentLastSyncDal);
            }
            else
            {
                commentLastSyncDal.LastSyncDateTimeEx = dateTime;
                _equipmentCommentLastSyncRepository.Update(commentLastSyncDal);
            }
        }

        public DateTime? GetEquipmentLastSyncDateTime(int equipmentId)
        {
            return _equipmentCommentLastSyncRepository.GetEquipmentLastSyncDateTime(equipmentId);
        }

        /// <summary>
        /// deleteOnlySyncedComments is passed straight to the repository, and DeleteInstallation
        /// passes false.
        /// </summary>
        public void DeleteAllEquipmentComments(int equipmentId, bool deleteOnlySyncedComments)
        {
            _equipmentCommentRepository.RemoveAllByEquipmentId(equipmentId, deleteOnlySyncedComments);
        }

        #endregion
    }
}
