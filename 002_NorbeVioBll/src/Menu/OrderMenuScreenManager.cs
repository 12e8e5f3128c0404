/*
 * Supplies the order screen's menu: the item list, the summary text and red or gray counters shown
 * on each item, and the set of items to hide for one order. GetMenuItems edits the participants
 * and Customer2 labels on the shared menu model. GetAdditionalInfoForItem loads the order row once
 * and dispatches by item id to a private builder, which queries one repository or manager and
 * fills SmallText, LargeText or the indicator values. GetHiddenItems combines the visibility
 * provider's answer with license settings and equipment checks. Every public method casts its
 * MenuParameters to OrderMenuParameters, so callers must pass that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// Settings, used throughout, comes from the AMenuManager base and is filled from the settings
    /// argument passed to the constructor.
    /// </summary>
    public class OrderMenuScreenManager : AMenuManager
    {
        private readonly IAppointmentRepository _myTasksRepo;
        private readonly IHoursAndCostsRepository _hoursAndCostsRepo;

        private readonly IInstallationRepository _installationRepo;
        private readonly IMaterialsRepository _materialsRepo;
        private readonly IPurchaseOrderRepository _purchaseOrderRepo;
        private readonly IOrderRepository _orderRepo;
        private readonly IDocumentRepository _documentRepo;
        private readonly IChecklistRepository _checklistRepo;
        private readonly IDescriptionRepository _descriptionRepo;
        private readonly IServiceTaskRepository _serviceTaskRepo;
        private readonly IParticipantsManager _participantsManager;
        private readonly IOrderMenuItemVisibilityProvider _orderMenuItemVisibilityProvider;
        private readonly IOrderManager _orderManager;
        private readonly IEventManager _eventManager;
        /// <summary>
        /// Receives count-dependent resource pairs (the _Si and _Pl strings) from the builders
        /// below and returns the text to show.
        /// </summary>
        private readonly NorbeVio.Resource.LocalizedStrings.ILingvoNumericResolver _lingvoResolver;
        private readonly IPakkseddelRepository _pakkseddelRepo;
        private readonly ITerminologyManager _terminologyManager;

        /// <summary>
        /// Only GetAdditionalInfoForItem takes this lock; every private builder runs inside it.
        /// </summary>
        private readonly object _lock = new object(); // Lock the consumption of the repositories to prevent possible multi-threading calls.

        /// <summary>
        /// Only stores its arguments; no repository is queried until a menu method runs.
        /// </summary>
        public OrderMenuScreenManager(global::NorbeVio.Bll.Interfaces.ISettingsManager settings, 
            NorbeVio.Resource.LocalizedStrings.ILingvoNumericResolver lingvoResolver, 
            IInstallationRepository installationRepo, 
            IAppointmentRepository myTasksRepo,
            IHoursAndCostsRepository hoursAndCostsRepo,
            IMaterialsRepository materialsRepo,
            IPurchaseOrderRepository purchaseOrderRepo,
            IPakkseddelRepository pakkseddelRepo,
            IOrderRepository orderRepo,
            IDocumentRepository documentRepo,
            IChecklistRepository checklistRepo,
            IDescriptionRepository descriptionRepo,
            IServiceTaskRepository serviceTaskRepo,
            IParticipantsManager participantsManager, 
            IOrderMenuItemVisibilityProvider orderMenuItemVisibilityProvider,
            IOrderManager orderManager, IEventManager eventManager, ITerminologyManager terminologyManager) : base(settings)
        {
            _myTasksRepo = myTasksRepo;
            _hoursAndCostsRepo = hoursAndCostsRepo;
            _lingvoResolver = lingvoResolver;
            _installationRepo = installationRepo;
            _materialsRepo = materialsRepo;
            _purchaseOrderRepo = purchaseOrderRepo;
            _pakkseddelRepo = pakkseddelRepo;
            _orderRepo = orderRepo;
            _documentRepo = documentRepo;
            _checklistRepo = checklistRepo;
            _descriptionRepo = descriptionRepo;
            _serviceTaskRepo = serviceTaskRepo;
            _participantsManager = participantsManager;
            _orderMenuItemVisibilityProvider = orderMenuItemVisibilityProvider;
            _orderManager = orderManager;
            _eventManager = eventManager;
            _terminologyManager = terminologyManager;
        }

        public override MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel)
        {
            // The cast throws InvalidCastException if another MenuParameters subtype is passed in.
            var parameters = (OrderMenuParameters)menuParams;
            var items = new List<MenuItemInfo>();
            // In locked state the menu is rebuilt from clones holding only the accepted settings
            // entries; otherwise the model's own list is returned.
            if (IsLockedState())
            {
                // Locked order - removed any items that the technician cannot see
                MenuItemModelId[] acceptedItems = { MenuItemModelId.Settings, MenuItemModelId.SettingsConnections, MenuItemModelId.SettingsLanguage, MenuItemModelId.SettingsSystemTools, MenuItemModelId.SettingsAboutHandyman};
                // Top-level items are filtered by the accepted ids, then each clone's nested list
                // is replaced by the nested entries also in that list, so a nested entry survives
                // only if both it and its parent are accepted.
                foreach (var menuItem in menuModel.MenuItems.Where(info => acceptedItems.Contains(info.Id)))
                {
                    var newItem = menuItem.Clone(false);
                    items.Add(newItem);

                    var nestedItems = menuItem.NestedItems.Where(info2 => (acceptedItems.Contains(info2.Id))).ToList();
                    newItem.NestedItems = nestedItems;
                }
            }
            else
            {
                // items now refers to the model's list itself, so the label edits below change the
                // model's MenuItemInfo objects, and those changes stay on the model after this
                // call returns.
                items = menuModel.MenuItems;
            }

            // First throws if the model has no participants entry. It reads menuModel.MenuItems
            // rather than items, so in locked state the edit lands on the model's item, not on a
            // clone.
            MenuItemInfo menuMenuItemInfo = menuModel.MenuItems.First(info => info.Id == MenuItemModelId.OrderMenuParticipants);
            OrderModel order = _orderManager.GetOrderModel(parameters.OrderId);

            // The title depends on office planning, the total participant count and whether
            // Settings.IdAns matches the main participant's Id; GetParticipantItemInfo builds the
            // same title.
            menuMenuItemInfo.LargeText = _participantsManager.GetParticipantsMenuItemTitle(plannedAtTheOffice: order.PlannedAtOffice,
                                                                overallParticipantsCount: order.OverallParticipantsCount,
                                                                machineOwnerIsMainParticipant: Settings.IdAns == order.MainParticipant?.Id);

            // Orders planned at the office get a disabled participants item.
            menuMenuItemInfo.IsEnabled = !order.PlannedAtOffice;

            // The Customer2 label comes from the terminology manager; First throws if items holds
            // no Customer2 entry.
            items.First(info => info.Id == MenuItemModelId.OrderMenuCustomer2).LargeText = _terminologyManager.GetCustomer2Label();
            
            return items.ToArray();
        }
        
        public override MenuItemInfo GetAdditionalInfoForItem(MenuItemModelId itemId, MenuParameters menuParams)
        {
            var parameters = (OrderMenuParameters)menuParams;

            // The order row is read once inside the lock and passed to whichever builder the
            // switch picks, so all repository queries for one item run under the same lock.
            lock (_lock)
            {
                var order = _orderRepo.GetOrder(parameters.OrderId);
                switch (itemId)
                {
                    case MenuItemModelId.OrderMenuDefectDescription:
                        return GetDefectDescriptionItemInfo(order);

                    case MenuItemModelId.OrderMenuParticipants:
                        return GetParticipantItemInfo(order);

                    case MenuItemModelId.OrderMenuServiceTasks:
                        return GetServiceTasksItemInfo(order);

                    case MenuItemModelId.OrderMenuEquipment:
                        return GetEquipmentItemInfo(order);

                    case MenuItemModelId.OrderMenuMyTasks:
                        return GetMyTasksItemInfo(order);

                    case MenuItemModelId.OrderMenuEvents:
                        return GetEventsItemInfo(order);

                    case MenuItemModelId.OrderMenuHoursAndCosts:
                        return GetHoursAndCostsItemInfo(order);

                    case MenuItemModelId.OrderMenuMaterial:
                        return GetMaterialItemInfo(order);

                    case MenuItemModelId.OrderMenuPurchaseOrders:
                        return GetPurchaseOrdersItemInfo(order);

                    case MenuItemModelId.OrderMenuCheckLists:
                        return GetCheckListsItemInfo(order);

                    case MenuItemModelId.OrderMenuDescriptions:
                        return GetDescriptionsItemInfo(order);

                    case MenuItemModelId.OrderMenuDocuments:
                        return GetDocumentsItemInfo(order);

                    case MenuItemModelId.OrderMenuContacts:
                        return GetContactsItemInfo(order);

                    case MenuItemModelId.OrderMenuGeneral:
                        return GetGeneralItemInfo(order);

                    case MenuItemModelId.OrderMenuMessages:
                        return GetMessagesItemInfo(order);

                    case MenuItemModelId.OrderMenuCustomer:
                        return GetCustomerItemInfo(order);

                    case MenuItemModelId.OrderMenuCustomer2:
                        return GetCustomer2ItemInfo(order);

                    // Ids without a builder, such as the contract or work location entries, get an
                    // empty MenuItemInfo.
                    default:
                        return new MenuItemInfo();
                }
            }
        }

        /// <summary>
        /// Shows the customer's defect text; a null or empty description leaves SmallText unset.
        /// </summary>
        private MenuItemInfo GetDefectDescriptionItemInfo(Ordre order)
        {
            var defectDescriptionItem = new MenuItemInfo();

            if (!string.IsNullOrEmpty(order.CustomerDefectDescription))
            {
                defectDescriptionItem.SmallText = order.CustomerDefectDescription;
            }

            return defectDescriptionItem;
        }

        /// <summary>
        /// Returns only LargeText, built the same way as in GetMenuItems but from a fresh
        /// OrderModel fetched by the row's IdOrdre.
        /// </summary>
        private MenuItemInfo GetParticipantItemInfo(Ordre order)
        {
            var participantsItem = new MenuItemInfo();
            
            var orderModel = _orderManager.GetOrderModel(order.IdOrdre);

            participantsItem.LargeText = _participantsManager.GetParticipantsMenuItemTitle(plannedAtTheOffice: orderModel.PlannedAtOffice,
                overallParticipantsCount: orderModel.OverallParticipantsCount,
                machineOwnerIsMainParticipant: Settings.IdAns == orderModel.MainParticipant?.Id);

            return participantsItem;
        }

        private MenuItemInfo GetServiceTasksItemInfo(Ordre order)
        {
            MenuItemInfo serviceTasksItem = new MenuItemInfo();
            ServiceTasksResult serviceResult = _serviceTaskRepo.GetServiceTasksInfo(order.IdOrdre);

            // With discrepancies, the _2 format gets five arguments: task count, the task word
            // from Resolve, remaining, discrepancy count and its word; otherwise the _1 format
            // gets the first three. Example: Tasks 5, Remaining 2, Discrepancies 1 gives the _2
            // text with gray 2 and red 1.
            if (serviceResult.Discrepancies > 0)
            {
                serviceTasksItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_ServiceTasks_Remaining_2, serviceResult.Tasks,
                    _lingvoResolver.Resolve(serviceResult.Tasks, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Tasks_Si, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Tasks_Pl), serviceResult.Remaining,
                    serviceResult.Discrepancies, _lingvoResolver.Resolve(serviceResult.Discrepancies, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Discrepancy_Si, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Discrepancy_Pl));
            }
            else
            {
                serviceTasksItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_ServiceTasks_Remaining_1, serviceResult.Tasks,
                    _lingvoResolver.Resolve(serviceResult.Tasks, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Tasks_Si, SharedStrings.MenuItem_OrderMenu_ServiceTasks_Tasks_Pl), serviceResult.Remaining);
            }

            // Each indicator stays unset when its count is zero.
            if (serviceResult.Remaining > 0) serviceTasksItem.GrayIndicatorValue = serviceResult.Remaining;
            if (serviceResult.Discrepancies > 0) serviceTasksItem.RedIndicatorValue = serviceResult.Discrepancies;

            return serviceTasksItem;
        }

        private MenuItemInfo GetEquipmentItemInfo(Ordre order)
        {
            var equipmentItem = new MenuItemInfo();

            // Exits early with the not-available text when FRInstallation has no equipment record;
            // no count or name is computed in that case.
            if (!_installationRepo.EquipmentExists(order.FRInstallation))
            {
                equipmentItem.SmallText = SharedStrings.MenuItem_OrderMenu_Equipment_NotAvailable;
                return equipmentItem;
            }
            // Non-FBS order types always count as one installation. The three FBS types ask the
            // repository, and a result of zero is raised to one so the single-installation lookup
            // is tried.
            var installationsCount = 1;
            if (order.OrdreType == OrderType.FBSService || order.OrdreType == OrderType.FBSInstallation || order.OrdreType == OrderType.FBS)
            {
                installationsCount = _installationRepo.GetEquipmentCount(order.IdOrdre, true);
                if (installationsCount == 0) installationsCount = 1;
            }

            // A single installation is looked up by FRInstallation; with several, equipment stays
            // null and the text becomes a count.
            var equipment = installationsCount == 1 ? _installationRepo.FirstOrDefault(installation => installation.ID_Installation == order.FRInstallation) : null;
            string equipmentText;
            // Also reached when the count is one but the lookup finds no match. Example: 3
            // installations with 2 expired warranties gives the Resolve text, then ", 2 " and the
            // expired-warranty string.
            if (equipment == null)
            {
                equipmentText = _lingvoResolver.Resolve(installationsCount, SharedStrings.MenuItem_InstallationsNumber_Si, SharedStrings.MenuItem_InstallationsNumber_Pl);
                var expired = _installationRepo.GetEquipmentWarrantyExpired(order.IdOrdre);
                if (expired > 0)
                {
                    equipmentText += ", " + $"{expired}" + " " + SharedStrings.MenuItem_OrderMenu_Equipment_ExpiredWarranty;
                }
            }
            else
            {
                // Shows the name alone unless DisplayEquipmentNumber is set; then the name is
                // prefixed with IdBaksystem, or with ID_Installation when IdBaksystem is empty,
                // joined by " - ".
                if (!Settings.DisplayEquipmentNumber)
                 equipmentText = equipment.InstallationName;
                else if (string.IsNullOrEmpty(equipment.IdBaksystem))
                    equipmentText = $"{equipment.ID_Installation}" + " - " + equipment.InstallationName;
                else
                    equipmentText = equipment.IdBaksystem + " - " + equipment.InstallationName;
            }

            equipmentItem.SmallText = equipmentText;
            return equipmentItem;
        }

        private MenuItemInfo GetMyTasksItemInfo(Ordre order)
        {
            var myTasksItem = new MenuItemInfo();

            // The format takes not-finished first and overdue second. Text appears when either
            // count is nonzero, and each count sets its own indicator: overdue red, not-finished
            // gray.
            var notFinishedTasksInfo = _myTasksRepo.GetTaskInfo(order.IdOrdre);
            var notFinishedCount = notFinishedTasksInfo.NotFinished;
            var overdueCount = notFinishedTasksInfo.Overdue;
            if (notFinishedCount > 0 || overdueCount > 0)
            {
                myTasksItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_MyTasks, notFinishedCount, overdueCount);
            }

            if (overdueCount > 0) myTasksItem.RedIndicatorValue = overdueCount;
            if (notFinishedCount > 0) myTasksItem.GrayIndicatorValue = notFinishedCount;

            return myTasksItem;
        }

        private MenuItemInfo GetEventsItemInfo(Ordre order)
        {
            var eventsItem = new MenuItemInfo();

            // The result is indexed by Overdue and Warning; a zero count becomes null so that no
            // indicator is set.
            var eventsCountByState = _eventManager.CountEventsByDateStatus(order.IdOrdre);

            eventsItem.RedIndicatorValue = eventsCountByState[EventDateStatus.Overdue] != 0 ? eventsCountByState[EventDateStatus.Overdue] : (int?)null;
            eventsItem.GrayIndicatorValue = eventsCountByState[EventDateStatus.Warning] != 0 ? eventsCountByState[EventDateStatus.Warning] : (int?)null;

            // Upcoming events are sorted in place by CalculatedEventTime, and the earliest one's
            // Name becomes SmallText; a null or empty list leaves it unset.
            var eventsCurrent = _eventManager.GetEventsByDateState(EventDateStatus.Upcoming, order.IdOrdre);
            if (eventsCurrent != null && eventsCurrent.Count > 0)
            {
                eventsCurrent.Sort(EventDateIncreasingComparer);
                eventsItem.SmallText = eventsCurrent.First().Name;
            }

            return eventsItem;
        }

        /// <summary>
        /// Sorts events by ascending time with null times placed last: two nulls compare equal, a
        /// null first item returns 1 and a null second item returns -1. Example: 10:00, null, 09:00
        /// sorts to 09:00, 10:00, null.
        /// </summary>
        private static int EventDateIncreasingComparer(EventModel item1, EventModel item2)
        {
            if (item1.CalculatedEventTime == null)
            {
                if (item2.CalculatedEventTime == null)
                    return 0;
                else
                    return 1;
            }
            if (item2.CalculatedEventTime != null)
            {
                DateTime dt = item1.CalculatedEventTime.Value;
                return dt.CompareTo(item2.CalculatedEventTime.Value);
            }
            return -1;
        }

        private MenuItemInfo GetHoursAndCostsItemInfo(Ordre order)
        {
            var hoursItem = new MenuItemInfo();

            // The estimate comes from the order row, and used and today's hours come from the
            // repository; DateHelper formats all three according to Settings.HoursMinutesInput.
            var estimated = order.EstimatAntallTimer;
            var used = _hoursAndCostsRepo.GetHoursUsed(order.IdOrdre, 0, 0);
            var today = _hoursAndCostsRepo.GetHoursToday(order.IdOrdre);
            var usedString = DateHelper.GetTimeStringOrQuantity(used, Settings.HoursMinutesInput);
            var todayString = DateHelper.GetTimeStringOrQuantity(today, Settings.HoursMinutesInput);
            var estimatedString = DateHelper.GetTimeStringOrQuantity(estimated, Settings.HoursMinutesInput);

            // With a positive estimate, the _1 format shows estimate, used and today; otherwise _2
            // shows only used and today.
            if (estimated > 0)
                hoursItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_HoursAndCosts_1, estimatedString, usedString, todayString);
            else
                hoursItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_HoursAndCosts_2, usedString, todayString);

            return hoursItem;
        }

        private MenuItemInfo GetMaterialItemInfo(Ordre order)
        {
            var materialItem = new MenuItemInfo();

            var usedMaterial = _materialsRepo.GetUsedMaterialsInfo(order.IdOrdre);

            // ATS and the two FBS installation types show only a used-items count, with the
            // installed count appended using the lowercased Installed string; when Items is zero,
            // nothing is shown.
            if(order.OrdreType == OrderType.ATS || order.OrdreType == OrderType.FBSInstallation || order.OrdreType == OrderType.FBS)
            {
                if (usedMaterial.Items > 0)
                {
                    var materialsUsed = _lingvoResolver.Resolve(usedMaterial.Items, SharedStrings.MenuItem_OrderMenu_UsedMaterials_Si, SharedStrings.MenuItem_OrderMenu_UsedMaterials_Pl);
                    if (usedMaterial.Installed > 0)
                    {
                        materialsUsed += ", " + $"{usedMaterial.Installed}" + " " + SharedStrings.Installed.ToLower();
                    }
                    materialItem.SmallText = materialsUsed;
                }
            }

            // These eight types describe planned and remaining material instead. FBSService
            // belongs here and not to the group above, and any type in neither list gets an empty
            // item.
            if (order.OrdreType == OrderType.Service || order.OrdreType == OrderType.Sale || order.OrdreType == OrderType.InstallationContract || order.OrdreType == OrderType.InterneOrdre || order.OrdreType == OrderType.FBSService
                || order.OrdreType == OrderType.Rental || order.OrdreType == OrderType.Rekruttering || order.OrdreType == OrderType.Warehouse)
            {
                string materialText = null;

                // With materials planned and a non-negative remainder, the _1 format joins the
                // type's planned sentence and the remaining sentence. Example: Planned 4, Remaning
                // 1 gives the planned sentence for 4 plus the _2 sentence for 1, with gray 4 and
                // red 1.
                if (usedMaterial.Planned > 0 && usedMaterial.Remaning >= 0)
                {
                    string plannedSentence = GetUsedMaterialDescription(order.OrdreType, usedMaterial.Planned);
                    string remainingSentence = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_2, usedMaterial.Remaning);
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_1, plannedSentence, remainingSentence);
                }

                // With nothing planned but some remaining, only the remaining sentence is shown;
                // for example Planned 0, Remaning 3.
                if (usedMaterial.Planned == 0 && usedMaterial.Remaning > 0)
                {
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_2, usedMaterial.Remaning);
                }

                // Fallback when neither case above matched, including Planned above zero with a
                // negative Remaning: the plain used-items count.
                if (string.IsNullOrEmpty(materialText) && usedMaterial.Items > 0)
                {
                    materialText = _lingvoResolver.Resolve(usedMaterial.Items, SharedStrings.MenuItem_OrderMenu_UsedMaterials_Si, SharedStrings.MenuItem_OrderMenu_UsedMaterials_Pl);
                }

                if (!string.IsNullOrEmpty(materialText))
                {
                    materialItem.SmallText = materialText;
                }

                if (usedMaterial.Planned > 0) materialItem.GrayIndicatorValue = usedMaterial.Planned;
                if (usedMaterial.Remaning > 0) materialItem.RedIndicatorValue = usedMaterial.Remaning;
            }

            return materialItem;
        }

        /// <summary>
        /// Picks the planned-materials format by order type. Each of the eight types in the
        /// caller's second group is mapped, and any other type yields an empty string.
        /// </summary>
        private string GetUsedMaterialDescription(OrderType orderType, int items)
        {
            string materialText = "";
            switch (orderType)
            {
                case OrderType.Service:
                case OrderType.Warehouse:
                case OrderType.Rekruttering:
                case OrderType.InterneOrdre:
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_3, items);
                    break;

                case OrderType.Sale:
                case OrderType.InstallationContract:
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_4, items);
                    break;

                case OrderType.Rental:
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_5, items);
                    break;

                case OrderType.FBSService:
                    materialText = string.Format(SharedStrings.MenuItem_OrderMenu_UsedMaterials_6, items);
                    break;
            }
            return materialText;
        }

        private MenuItemInfo GetPurchaseOrdersItemInfo(Ordre order)
        {
            var purchaseOrdersItem = new MenuItemInfo();
            PurchaseOrderStatus status = _purchaseOrderRepo.GetPurchaseOrderStatus(order.IdOrdre);
            PurchaseOrderStatus packingListStatus = _pakkseddelRepo.GetPackingListStatus(order.IdOrdre);
            // Purchase orders and packing lists are added together. Example: 2 and 1 orders with 0
            // and 3 to receive gives the ToReceive text with 3 and 3 and a red 3; with nothing to
            // receive, the ToSend text shows only the total.
            int purchaseOrders = status.PurchaseOrders + packingListStatus.PurchaseOrders;
            int toReceive = status.ToReceive + packingListStatus.ToReceive;
            if (toReceive > 0)
            {
                purchaseOrdersItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_PurchaseOrders_ToReceive, purchaseOrders, toReceive);
            }
            else
            {
                purchaseOrdersItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_PurchaseOrders_ToSend, purchaseOrders);
            }

            if (toReceive > 0) purchaseOrdersItem.RedIndicatorValue = toReceive;

            return purchaseOrdersItem;
        }

        private MenuItemInfo GetCheckListsItemInfo(Ordre order)
        {
            var checkListsItem = new MenuItemInfo();
            // Resolve receives the checklist count with the _Si/_Pl pair, then the count and the
            // remaining count again as extra arguments; a positive remaining count also sets the
            // red indicator.
            ChecklistsStatus status = _checklistRepo.GetChecklistsStatus(order.IdOrdre);
            if (status.Checklists > 0)
            {
                checkListsItem.SmallText = _lingvoResolver.Resolve(status.Checklists, 
                  SharedStrings.MenuItem_OrderMenu_Checklists_Si, 
                  SharedStrings.MenuItem_OrderMenu_Checklists_Pl, 
                  status.Checklists, 
                  status.Remaning);
            }

            if (status.Remaning > 0) checkListsItem.RedIndicatorValue = status.Remaning;

            return checkListsItem;
        }

        private MenuItemInfo GetDescriptionsItemInfo(Ordre order)
        {
            var descriptionsItem = new MenuItemInfo();

            // The repository count decides the text; zero leaves the item without SmallText.
            var descriptionsCount = _descriptionRepo.GetAvailableDescriptionsCount(order.IdOrdre);
            if (descriptionsCount > 0)
            {
                descriptionsItem.SmallText = _lingvoResolver.Resolve(descriptionsCount, SharedStrings.MenuItem_OrderMenu_Description_Si, SharedStrings.MenuItem_OrderMenu_Description_Pl);
            }

            return descriptionsItem;
        }

        private MenuItemInfo GetDocumentsItemInfo(Ordre order)
        {
            var documentsItem = new MenuItemInfo();

            // Counts documents whose FR_Ordre matches the order. The plural format is used above
            // one and the singular for exactly one; zero leaves SmallText unset.
            var documentsCount = _documentRepo.Count(document => document.FR_Ordre == order.IdOrdre);
            if (documentsCount > 0)
            {
                documentsItem.SmallText = string.Format(documentsCount > 1 ? SharedStrings.MenuItem_Documents_Pl : SharedStrings.MenuItem_Documents_Si, documentsCount);
            }

            return documentsItem;
        }

        private MenuItemInfo GetContactsItemInfo(Ordre order)
        {
            var contactsItem = new MenuItemInfo();

            // Unlike the other builders, text is set even with no contacts. Zero and counts above
            // one both use the _Pl string, so zero shows "0 " followed by it; only exactly one
            // uses _Si.
            var contacts = _orderManager.GetOrderContacts(order.IdOrdre);
            var contactsCount = contacts.Count;
            if (contactsCount == 1)
            {
                contactsItem.SmallText = contactsCount + " " + SharedStrings.MenuItem_OrderMenu_Contacts_Si;
            }
            else
            {
                contactsItem.SmallText = contactsCount + " " + SharedStrings.MenuItem_OrderMenu_Contacts_Pl;
            }
            
            return contactsItem;
        }

        private MenuItemInfo GetGeneralItemInfo(Ordre order)
        {
            var generalItem = new MenuItemInfo();

            // With an AntDeltagere of one or less, the general item has no text.
            var participantsCount = order.AntDeltagere;
            if (participantsCount > 1)
            {
                generalItem.SmallText = string.Format(SharedStrings.MenuItem_OrderMenu_Participants, participantsCount);
            }

            return generalItem;
        }

        private MenuItemInfo GetMessagesItemInfo(Ordre order)
        {
            var messagesItem = new MenuItemInfo();

            // The ?. lets a null Melding count as empty, and a message of only whitespace also
            // counts as empty; the text shown is the trimmed message.
            if (!string.IsNullOrEmpty(order.Melding?.Trim()))
            {
                messagesItem.SmallText = order.Melding.Trim();
            }

            return messagesItem;
        }

        private MenuItemInfo GetCustomerItemInfo(Ordre order)
        {
            var customerItem = new MenuItemInfo();

            // A null or empty customer name leaves SmallText unset.
            if (!string.IsNullOrEmpty(order.KundeNavn))
            {
                customerItem.SmallText = order.KundeNavn;
            }

            return customerItem;
        }

        private MenuItemInfo GetCustomer2ItemInfo(Ordre order)
        {
            var customerItem = new MenuItemInfo();

            // Same rule for the second customer, using C2_KundeNavn.
            if (!string.IsNullOrEmpty(order.C2_KundeNavn))
            {
                customerItem.SmallText = order.C2_KundeNavn;
            }

            return customerItem;
        }

        /// <summary>
        /// Collects ids in a HashSet, so Participants, which both the General check and the
        /// negative-Id check can add, appears only once in the result.
        /// </summary>
        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (OrderMenuParameters)menuParams;
            var order = _orderManager.GetOrderModel(parameters.OrderId);
            var hidden = new HashSet<MenuItemModelId>();

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuDefectDescription, order))
                hidden.Add(MenuItemModelId.OrderMenuDefectDescription);

            // Service tasks are also hidden when no equipment exists for the OrderModel's
            // InstallationID; the equipment builder checks the Ordre row's FRInstallation instead.
            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuServiceTasks, order) || 
                !_installationRepo.EquipmentExists(order.InstallationID))
                hidden.Add(MenuItemModelId.OrderMenuServiceTasks);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuMyTasks, order))
                hidden.Add(MenuItemModelId.OrderMenuMyTasks);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuHoursAndCosts, order))
                hidden.Add(MenuItemModelId.OrderMenuHoursAndCosts);

            // Material, documents and purchase orders are hidden whenever
            // LicenseHoursAndCostsClientWithOrWithoutChecklist is on, whatever the provider
            // answers.
            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuMaterial, order) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
                hidden.Add(MenuItemModelId.OrderMenuMaterial);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuCheckLists, order))
                hidden.Add(MenuItemModelId.OrderMenuCheckLists);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuDescriptions, order))
                hidden.Add(MenuItemModelId.OrderMenuDescriptions);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuDocuments, order) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
                hidden.Add(MenuItemModelId.OrderMenuDocuments);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuContacts, order))
                hidden.Add(MenuItemModelId.OrderMenuContacts);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuEquipment, order))
                hidden.Add(MenuItemModelId.OrderMenuEquipment);

            // Hiding General also hides Participants, which has no provider check of its own here.
            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuGeneral, order))
            {
                hidden.Add(MenuItemModelId.OrderMenuGeneral);
                hidden.Add(MenuItemModelId.OrderMenuParticipants);
            }

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuMessages, order))
                hidden.Add(MenuItemModelId.OrderMenuMessages);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuEvents, order))
                hidden.Add(MenuItemModelId.OrderMenuEvents);

            // Hiding Customer also hides WorkLocation.
            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuCustomer, order))
            {
                hidden.Add(MenuItemModelId.OrderMenuCustomer);
                hidden.Add(MenuItemModelId.OrderMenuWorkLocation);
            }

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuCustomer2, order))
                hidden.Add(MenuItemModelId.OrderMenuCustomer2);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuContract, order))
                hidden.Add(MenuItemModelId.OrderMenuContract);

            if (_orderMenuItemVisibilityProvider.IsMenuItemHidden(MenuItemModelId.OrderMenuPurchaseOrders, order) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
                hidden.Add(MenuItemModelId.OrderMenuPurchaseOrders);

            // An order with a negative Id never shows Participants.
            if (order.Id < 0)
                hidden.Add(MenuItemModelId.OrderMenuParticipants);

            return hidden.ToArray();
        }

        /// <summary>
        /// Decides whether GetMenuItems reduces the menu to the accepted settings entries.
        /// </summary>
        private bool IsLockedState()
        {
            return false;
        }
    }
}
