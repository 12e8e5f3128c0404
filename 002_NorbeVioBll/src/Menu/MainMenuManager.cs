/*
 * Builds the main menu. It chooses which items are returned and which are hidden, sets the order
 * of the root items, and fills each item with counts and short status text taken from repositories
 * and managers. GetMenuItems cuts the model down to a few settings and timer items while the app
 * is locked, and sets the language, store and materials labels from settings. GetHiddenItems joins
 * licence flags, rights, stored data and the user's saved preferences into one set of hidden ids,
 * while GetRootItemsOrder applies the user's saved ordering. InitAsync must run before the
 * materials and stocktaking rules can see the user's store, since only it loads _usersStore.
 * GetAdditionalInfoForItem sends each item id to a builder that returns gray, green or red
 * indicator values and small text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Specification;
using NorbeVio.Bll.ThirdPartyApps;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Resource.LocalizedStrings;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;

namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// Settings and the overridable menu hooks come from AMenuManager; every data source except the
    /// third-party app and signature helpers is passed in through the constructor.
    /// </summary>
    public class MainMenuManager : AMenuManager
    {
        /// <summary>
        /// Supplies the app language plus the saved per-item order and visibility flags read by
        /// GetRootItemsOrder and GetHiddenItems.
        /// </summary>
        private readonly ISharedPreferences _sharedPreferences;
        private ITravelLogManager _travelLogManager;

        private readonly ILagerRepository _lagerRepo;
        private IOrderListViewRepository _orderListRepo;
        private IAppointmentRepository _myTasksRepo;
        private IHoursAndCostsRepository _hoursAndCostsRepo;
        private ITimerRepository _timerRepo;
        private IQuickListRepository _quickListRepo;
        private IInstallationRepository _installationRepo;
        private readonly IQuoteOrderManager _quoteOrderManager;
        private IMaterialsRepository _materialsRepo;
        private IPurchaseOrderRepository _purchaseOrderRepo;
        private IFileRepository _fileRepo;
        private readonly IEventManager _eventManager;
        private readonly IGrossistFtpManager _grossistFtpManager;
        private readonly ITimerManager _timerManager;
        /// <summary>
        /// Store whose LagerNr equals Settings.LagerNr, loaded in InitAsync. It stays null before
        /// that call or when no store matches, and both GetMaterialsItemInfo and GetHiddenItems
        /// check for null before reading TellingTillatt.
        /// </summary>
        private Lager _usersStore;
        private readonly ILingvoNumericResolver _lingvoResolver;
        private readonly IEventRepository _orderEventsRepo;
        private readonly IBestillingRepository _bestillingRepo;
        private readonly ILagerendringRepository _lagerendringRepo;
        private readonly IPakkseddelRepository _pakkseddelRepo;
        private readonly IQuickListItemRepository _quickListItemRepo;
        /// <summary>
        /// Created here rather than passed in, so GetHiddenItems always checks installed
        /// third-party apps through this ThirdPartyAppsSupport instance.
        /// </summary>
        private IThirdPartyAppsSupport _thirdPartyApps = new ThirdPartyAppsSupport();
        /// <summary>
        /// Also created directly; its HasAnythingToSign decides whether the weekly sign item is
        /// hidden.
        /// </summary>
        private ISignatureManager _signatureBll = new SignatureManager();

        /// <summary>
        /// Only stores the dependencies, and settings go to the base class, which exposes them as
        /// Settings; no data is read until InitAsync or one of the menu methods is called.
        /// </summary>
        public MainMenuManager(
            ISharedPreferences sharedPreferences,
            ISettingsManager settings, 
            ILagerRepository lagerRepo,
            IOrderListViewRepository orderListRepo,
            ILingvoNumericResolver lingvoResolver,
            IInstallationRepository installationRepo, 
            IQuoteOrderManager quoteOrderManager,
            IAppointmentRepository myTasksRepo,
            IHoursAndCostsRepository hoursAndCostsRepo,
            ITimerRepository timerRepo,
            IQuickListRepository quickListRepo,
            IMaterialsRepository materialsRepo,
            IPurchaseOrderRepository purchaseOrderRepo,
            IFileRepository fileRepo,
            IEventRepository orderEventsRepo,
            IBestillingRepository bestillingRepo,
            ILagerendringRepository lagerendringRepo,
            IPakkseddelRepository pakkseddelRepo,
            IQuickListItemRepository quickListItemRepo,
            IEventManager eventManager,
            ITravelLogManager travelLogManager,
            IGrossistFtpManager grossistFtpManager,
            ITimerManager timerManager) : base(settings)
        {
            _sharedPreferences = sharedPreferences;
            _lagerRepo = lagerRepo;
            _orderListRepo = orderListRepo;
            _myTasksRepo = myTasksRepo;
            _hoursAndCostsRepo = hoursAndCostsRepo;
            _timerRepo = timerRepo;
            _lingvoResolver = lingvoResolver;
            _installationRepo = installationRepo;
            _quoteOrderManager = quoteOrderManager;
            _quickListRepo = quickListRepo;
            _materialsRepo = materialsRepo;
            _purchaseOrderRepo = purchaseOrderRepo;
            _fileRepo = fileRepo;
            _orderEventsRepo = orderEventsRepo;
            _bestillingRepo = bestillingRepo;
            _lagerendringRepo = lagerendringRepo;
            _pakkseddelRepo = pakkseddelRepo;
            _quickListItemRepo = quickListItemRepo;
            _eventManager = eventManager;
            _travelLogManager = travelLogManager;
            _grossistFtpManager = grossistFtpManager;
            _timerManager = timerManager;
        }

        public override MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel)
        {
            var items = new List<MenuItemInfo>();

            // In locked state only the accepted settings entries and Timers are offered. Each is
            // cloned so that re-parenting leaves the model's items alone, and every accepted
            // sub-setting is moved under Settings so it stays reachable.
            if (IsLockedState())
            {
                MenuItemModelId[] acceptedItems = {
                    MenuItemModelId.Settings,
                    MenuItemModelId.SettingsConnections,
                    MenuItemModelId.SettingsLanguage,
                    MenuItemModelId.SettingsSystemTools,
                    MenuItemModelId.SettingsOptions,
                    MenuItemModelId.Timers,
                    MenuItemModelId.SettingsAboutHandyman
                };
                // Filters the model's list, so the returned items keep the model's sequence rather
                // than the order of acceptedItems.
                foreach (var info in menuModel.MenuItems.Where((info => acceptedItems.Contains(info.Id))))
                {
                    var itemInfo = info.Clone();
                    if (itemInfo.Id != MenuItemModelId.Settings && itemInfo.Id != MenuItemModelId.Timers)
                    {
                        itemInfo.ParentId = MenuItemModelId.Settings;
                    }
                    items.Add(itemInfo);
                }
            }
            else
            {
                // Unlocked, the model's own item objects are returned, so the icon and label
                // changes below apply to exactly these items.
                items = menuModel.MenuItems;
            }

            // First throws if the model lacks the item, so the model must contain
            // SettingsLanguage, SettingsStoreAndOrdering and Materials. The icon is a delegate, so
            // ApplicationLanguage is read each time the icon is requested, not once here.
            menuModel.MenuItems.First(info => info.Id == MenuItemModelId.SettingsLanguage).Icon = () => LanguageUtility.GetIcon(_sharedPreferences.ApplicationLanguage);

            var storeItem = menuModel.MenuItems.First(info => info.Id == MenuItemModelId.SettingsStoreAndOrdering);
            // A positive LagerNr gives the store icon and title; zero or a negative number falls
            // back to the purchase-order icon and text.
            if (Settings.LagerNr > 0)
            {
                storeItem.Icon = () => Resource.Graphics.Menu.Store;
                storeItem.LargeText = SharedStrings.LAS208_IDS_TITTEL;
            }
            else
            {
                storeItem.Icon = () => Resource.Graphics.Menu.PurchaseOrder;
                storeItem.LargeText = SharedStrings.Purchase_Order_Si;
            }

            // Materials gets the combined materials-and-store label only when the store-ordering
            // licence flag is set and LagerNr is positive; for example, the flag set with LagerNr
            // 0 gives the plain material label.
            menuModel.MenuItems.First(info => info.Id == MenuItemModelId.Materials).LargeText = Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) && Settings.LagerNr > 0
                ? SharedStrings.Common_MaterialsAndStore
                : SharedStrings.Material;

            return items.ToArray();
        }

        /// <summary>
        /// Runs the base initialisation first, then caches the store that matches Settings.LagerNr;
        /// FirstOrDefault leaves _usersStore null when none matches.
        /// </summary>
        public override void InitAsync(MenuParameters menuParams)
        {
            base.InitAsync(menuParams);

            _usersStore = _lagerRepo.FirstOrDefault(l => l.LagerNr == Settings.LagerNr);
        }

        /// <summary>
        /// Each call queries its data source afresh, with nothing cached between calls; ids with no
        /// builder get an empty MenuItemInfo with no text and no indicators.
        /// </summary>
        public override MenuItemInfo GetAdditionalInfoForItem(MenuItemModelId itemId, MenuParameters menuParams)
        {
            switch (itemId)
            {
                case MenuItemModelId.RushOrders:
                    return GetRushOrdersItemInfo();

                case MenuItemModelId.MyTasks:
                    return GetMyTasksItemInfo();

                case MenuItemModelId.HoursAndCosts:
                    return GetHoursAndCostsItemInfo();

                case MenuItemModelId.SettingsEditQuicklists:
                    return GetQuickListItemInfo();

                case MenuItemModelId.Materials:
                    return GetMaterialsItemInfo();

                case MenuItemModelId.MatStocktaking:
                    return GetStocktakingItemInfo();

                case MenuItemModelId.MatPurchaseOrders:
                    return GetPurchaseOrdersItemInfo();

                case MenuItemModelId.MatReceipts:
                    return GetReceiptsItemInfo();

                case MenuItemModelId.DocDepartmentDocuments:
                    return GetDepartmentDocumentsItemInfo();

                case MenuItemModelId.Orders:
                    return GetOrdersItemInfo();

                case MenuItemModelId.Quotes:
                    return GetQuotesItemInfo();

                case MenuItemModelId.Equipment:
                    return GetEquipmentsItemInfo();

                case MenuItemModelId.Events:
                    return GetEventsItemInfo();

                case MenuItemModelId.TravelLog:
                    return GetTravelLogItemInfo();

                case MenuItemModelId.Timers:
                    return GetTimersItemInfo();

                default:
                    return new MenuItemInfo();
            }
        }

        /// <summary>
        /// Combines the running timer with the day's summary. For example, a work timer started 40
        /// minutes ago plus a summary total of 2 hours gives the work-time label with 40 minutes,
        /// then the today label with 2 hours 40 minutes.
        /// </summary>
        private MenuItemInfo GetTimersItemInfo()
        {
            var infoText = "";

            var timer = _timerManager.GetActiveTimerInfo();
            var activeTimerTime = TimeSpan.Zero;
            // With no active timer, infoText stays empty and activeTimerTime stays zero, so only
            // the day total can appear.
            if (timer != null)
            {
                activeTimerTime = DateTime.Now - timer.StartDateTime;
                // Any timer type other than Travel or Work is labelled as break time.
                infoText = $"{(timer.Timer == TimerType.Travel ? SharedStrings.Timers_TravelTime : timer.Timer == TimerType.Work ? SharedStrings.Timers_WorkTime : SharedStrings.Timers_BreakTime)}: {DateHelper.ToHoursAndMinutes(activeTimerTime)}.";
            }

            var timersSummary = _timerManager.GetTimersSummary();

            // The running timer's elapsed time is added to the summary total; the today part is
            // left out only when that sum is exactly zero.
            var sumDay = timersSummary.SumTotal + activeTimerTime;
            if (sumDay != TimeSpan.Zero)
            {
                infoText += $"{SharedStrings.Common_Today}: {DateHelper.ToHoursAndMinutes(sumDay)}.";
            }

            return new MenuItemInfo { SmallText = infoText };
        }

        private MenuItemInfo GetTravelLogItemInfo()
        {
            var item = new MenuItemInfo();

            // .Result blocks the calling thread until the count task finishes; an exception inside
            // the task surfaces here wrapped in an AggregateException.
            var tripsWithoutPurposeCount = _travelLogManager.CountTripsWithoutPurposeAsync().Result;

            // When every trip has a purpose, the item gets neither an indicator nor text.
            if (tripsWithoutPurposeCount > 0)
            {
                item.RedIndicatorValue = tripsWithoutPurposeCount;
                item.SmallText = _lingvoResolver.Resolve(tripsWithoutPurposeCount, SharedStrings.TravelLog_TripsWithoutPurpose_Si, SharedStrings.TravelLog_TripsWithoutPurpose_Pl);
            }

            return item;
        }

        private MenuItemInfo GetRushOrdersItemInfo()
        {
            var item = new MenuItemInfo();

            // GetRushOrders returns a count here, which feeds both the text and the red indicator.
            var rushOrdersCount = _orderListRepo.GetRushOrders();
            var oldestRushOrderTimestamp = _orderListRepo.GetOldestRushOrderTimestamp();

            // The text is built even when there are no rush orders, and each half picks its
            // singular or plural wording through _lingvoResolver.
            item.SmallText = $"{_lingvoResolver.Resolve(rushOrdersCount, SharedStrings.MenuItem_NumberOrders_Si, SharedStrings.MenuItem_NumberOrders_Pl)}, {_lingvoResolver.Resolve(oldestRushOrderTimestamp, SharedStrings.MenuItem_Received_Si, SharedStrings.MenuItem_Received_Pl)}";

            if (rushOrdersCount > 0)
            {
                item.RedIndicatorValue = rushOrdersCount;
            }

            return item;
        }

        /// <summary>
        /// Open tasks go to the gray indicator and overdue tasks to the red one. Text appears when
        /// either count is non-zero; for example, 3 open and 0 overdue gives text with 3 and 0,
        /// gray 3 and no red.
        /// </summary>
        private MenuItemInfo GetMyTasksItemInfo()
        {
            var item = new MenuItemInfo();

            var openTasksCount = _myTasksRepo.GetOpenTasks();
            var overdueTasksCount = _myTasksRepo.GetOverdueTasks();

            if (openTasksCount > 0 || overdueTasksCount > 0)
            {
                item.SmallText = string.Format(SharedStrings.MenuItem_MyTasks, openTasksCount, overdueTasksCount);
            }

            if (openTasksCount > 0)
            {
                item.GrayIndicatorValue = openTasksCount;
            }

            if (overdueTasksCount > 0)
            {
                item.RedIndicatorValue = overdueTasksCount;
            }

            return item;
        }

        private MenuItemInfo GetHoursAndCostsItemInfo()
        {
            var item = new MenuItemInfo();
            // HoursMinutesInput tells DateHelper whether to show the hour totals as a time string
            // or as a quantity.
            var hoursInputInMinutes = Settings.HoursMinutesInput;

            var hoursToday = _hoursAndCostsRepo.GetHoursToday();
            var hoursThisWeek = _hoursAndCostsRepo.GetHoursThisWeek();
            var activeTimers = _timerRepo.GetActiveTimers();

            var textHoursToday = DateHelper.GetTimeStringOrQuantity(hoursToday, hoursInputInMinutes);
            var textHoursThisWeek = DateHelper.GetTimeStringOrQuantity(hoursThisWeek, hoursInputInMinutes);

            // With running timers, the text uses the timer-aware wording, chosen singular or
            // plural by the timer count, and also receives that count; otherwise it shows only
            // today's and this week's totals.
            if (activeTimers > 0)
            {
                item.SmallText= _lingvoResolver.Resolve(activeTimers, SharedStrings.MenuItem_HoursAndCostsWithTimers_Si, SharedStrings.MenuItem_HoursAndCostsWithTimers_Pl, textHoursToday, textHoursThisWeek, activeTimers);
            }
            else
            {
                item.SmallText = string.Format(SharedStrings.MenuItem_HoursAndCosts, textHoursToday, textHoursThisWeek);
            }

            if (activeTimers > 0)
            {
                item.GrayIndicatorValue = activeTimers;
            }

            return item;
        }

        /// <summary>
        /// A positive quick-list count becomes the gray indicator; any other count is assigned to
        /// the red indicator instead, so zero quick lists set the red value to 0.
        /// </summary>
        private MenuItemInfo GetQuickListItemInfo()
        {
            var item = new MenuItemInfo();

            var quickListCount = _quickListRepo.Count();

            if (quickListCount > 0)
            {
                item.GrayIndicatorValue = quickListCount;
            }
            else
            {
                item.RedIndicatorValue = quickListCount;
            }

            return item;
        }

        private MenuItemInfo GetMaterialsItemInfo()
        {
            var item = new MenuItemInfo();

            // Purchase orders waiting to be received take priority. The stocktaking notice is
            // shown only when there are none and UserHasStore, a loaded store and TellingTillatt
            // are all true.
            var purchaseOrdersToReceive = _purchaseOrderRepo.GetPurchaseOrdersToReceive();

            if (purchaseOrdersToReceive > 0)
            {
                item.SmallText = _lingvoResolver.Resolve(purchaseOrdersToReceive, SharedStrings.MenuItem_PurchaseOrdersToReceive_Si, SharedStrings.MenuItem_PurchaseOrdersToReceive_Pl);
                item.RedIndicatorValue = purchaseOrdersToReceive;
            }
            else if (Settings.UserHasStore && _usersStore != null && _usersStore.TellingTillatt)
            {
                item.SmallText = SharedStrings.MenuItem_StocktakingActive;
            }

            return item;
        }

        private MenuItemInfo GetStocktakingItemInfo()
        {
            // Passes CountedItems and then AllItems of the user's own store to the counted
            // wording, for example 12 and 40.
            var status = _materialsRepo.GetOwnStoreStocktakingStatus();
            MenuItemInfo item = new MenuItemInfo();
            item.SmallText = string.Format(SharedStrings.MenuItem_Counted, status.CountedItems, status.AllItems);
            return item;
        }

        private MenuItemInfo GetPurchaseOrdersItemInfo()
        {
            var item = new MenuItemInfo();

            // Only the PurchaseOrders figure of the status is used, and nothing is shown when it
            // is zero.
            var purchaseOrderStatus = _purchaseOrderRepo.GetPurchaseOrderStatus();

            if (purchaseOrderStatus.PurchaseOrders > 0)
            {
                item.SmallText = string.Format(SharedStrings.MenuItem_ToSend, purchaseOrderStatus.PurchaseOrders);
            }

            return item;
        }

        private MenuItemInfo GetReceiptsItemInfo()
        {
            var item = new MenuItemInfo();

            // Uses the same query and wording as the receipts part of the Materials item, but
            // without the stocktaking fallback.
            var purchaseOrdersToReceive = _purchaseOrderRepo.GetPurchaseOrdersToReceive();

            if (purchaseOrdersToReceive > 0)
            {
                item.SmallText = _lingvoResolver.Resolve(purchaseOrdersToReceive, SharedStrings.MenuItem_PurchaseOrdersToReceive_Si, SharedStrings.MenuItem_PurchaseOrdersToReceive_Pl);
                item.RedIndicatorValue = purchaseOrdersToReceive;
            }

            return item;
        }

        private MenuItemInfo GetDepartmentDocumentsItemInfo()
        {
            var item = new MenuItemInfo();

            var docCount = _fileRepo.GetDepartmentDocumentsCount();

            // Text is set even for zero documents, although GetHiddenItems hides this item when
            // the count is zero.
            item.SmallText = _lingvoResolver.Resolve(docCount, SharedStrings.MenuItem_Documents_Si, SharedStrings.MenuItem_Documents_Pl);

            return item;
        }

        /// <summary>
        /// Assembles up to three parts. For example, 5 orders with 2 starting today and 1 finishing
        /// today gives the count text plus ".", then a space and the starting text, then "," and
        /// the finishing text, then a closing "."; gray is 2 and green is 1.
        /// </summary>
        private MenuItemInfo GetOrdersItemInfo()
        {
            var item = new MenuItemInfo();
            var itemSmallText = new StringBuilder();

            var ordersCount = _orderListRepo.GetOrders();
            if (ordersCount > 0)
            {
                itemSmallText.Append(_lingvoResolver.Resolve(ordersCount, SharedStrings.MenuItem_NumberOrders_Si, SharedStrings.MenuItem_NumberOrders_Pl) + ".");
            }

            var ordersStartToday = _orderListRepo.GetOrdersStartToday();
            if (ordersStartToday > 0)
            {
                item.GrayIndicatorValue = ordersStartToday;
                itemSmallText.Append($" {_lingvoResolver.Resolve(ordersStartToday, SharedStrings.MenuItem_TodayStarts_Si, SharedStrings.MenuItem_TudayStarts_Pl)}");
            }
            var ordersFinishToday = _orderListRepo.GetOrdersFinishToday();
            if (ordersFinishToday > 0)
            {
                item.GreenIndicatorValue = ordersFinishToday;
                // The comma is written only when a starting part comes before the finishing part.
                if (ordersStartToday > 0)
                {
                    itemSmallText.Append(",");
                }
                itemSmallText.Append($"{string.Format(SharedStrings.MenuItem_OrdersToFinish, ordersFinishToday)}");
            }
            // Closes the today sentence once, whichever of its two parts were written.
            if (ordersStartToday > 0 || ordersFinishToday > 0)
            {
                itemSmallText.Append(".");
            }

            // When all three counts are zero, SmallText is left unset instead of being given an
            // empty string.
            if (itemSmallText.Length > 0)
            {
                item.SmallText = itemSmallText.ToString();
            }

            return item;
        }

        /// <summary>
        /// The quote total drives the gray indicator and overdue quotes drive the red one. The text
        /// shows the total, adds the overdue count after a comma when both exist, or shows the
        /// overdue count alone when the total is zero.
        /// </summary>
        private MenuItemInfo GetQuotesItemInfo()
        {
            var item = new MenuItemInfo();

            var quotesCount = _quoteOrderManager.CountTotalQuoteOrders();
            var overdueQuotesCount = _quoteOrderManager.CountOverdueQuotes();

            if (quotesCount > 0)
            {
                var quotesSmallText = _lingvoResolver.Resolve(quotesCount, SharedStrings.MenuItem_NumberQuotes_Si, SharedStrings.MenuItem_NumberQuotes_Pl, quotesCount);
                item.SmallText = overdueQuotesCount > 0 ? $"{quotesSmallText}, {string.Format(SharedStrings.MenuItem_NumberOverdue, overdueQuotesCount)}" : $"{quotesSmallText}";
            }
            else if (overdueQuotesCount > 0)
            {
                item.SmallText = string.Format(SharedStrings.MenuItem_NumberOverdue, overdueQuotesCount);
            }

            if (quotesCount > 0)
            {
                item.GrayIndicatorValue = quotesCount;
            }

            if (overdueQuotesCount > 0)
            {
                item.RedIndicatorValue = overdueQuotesCount;
            }

            return item;
        }

        private MenuItemInfo GetEquipmentsItemInfo()
        {
            var item = new MenuItemInfo();
            

            var installationsCount = _installationRepo.GetInstallations();

            // Text is set even for zero installations, and the count is passed again as an extra
            // argument to the chosen wording.
            item.SmallText = _lingvoResolver.Resolve(installationsCount, SharedStrings.MenuItem_InstallationsNumber_Si, SharedStrings.MenuItem_InstallationsNumber_Pl, installationsCount);
            return item;
        }

        private MenuItemInfo GetEventsItemInfo()
        {
            var item = new MenuItemInfo();

            // The dictionary indexer throws KeyNotFoundException if the result lacks any of the
            // three statuses, so CountEventsByDateStatus must return all of them.
            var countEventsByDateStatuses = _eventManager.CountEventsByDateStatus();

            var overdueEventsCount = countEventsByDateStatuses[EventDateStatus.Overdue];
            var warningEventsCount = countEventsByDateStatuses[EventDateStatus.Warning];
            var upcomingEventsCount = countEventsByDateStatuses[EventDateStatus.Upcoming];

            // Overdue events set the red indicator and warnings the gray one, while upcoming
            // events only add text. Each part ends with a space that TrimEnd removes from the last
            // one; for example, only 2 warnings gives the warning label and 2 with no trailing
            // space.
            var eventsInfoList = string.Empty;
            if (overdueEventsCount > 0)
            {
                item.RedIndicatorValue = overdueEventsCount;
                eventsInfoList += $"{SharedStrings.MenuItem_Overdue}:  {overdueEventsCount} ";
            }
            if (warningEventsCount > 0)
            {
                item.GrayIndicatorValue = warningEventsCount;
                eventsInfoList += $"{SharedStrings.MenuItem_Warning}: {warningEventsCount} ";
            }
            if (upcomingEventsCount > 0)
            {
                eventsInfoList += $"{SharedStrings.MenuItem_Upcoming}: {upcomingEventsCount}";
            }
            item.SmallText = eventsInfoList.TrimEnd();

            return item;
        }

        /// <summary>
        /// Starts from the visible entries of GetMenuItemsConfig, puts RushOrders first, then moves
        /// each saved preference to the front in descending Order, so the lowest Order ends up
        /// first. For example, saved A with Order 1 and B with Order 2 move B to the front and then
        /// A, giving A, B, RushOrders, and then the rest.
        /// </summary>
        public override MenuItemModelId[] GetRootItemsOrder(MenuParameters menuParams)
        {
            var items = GetMenuItemsConfig()
                .Where(i => i.Visible)
                .Select(i => i.MenuItemId)
                .ToList();

            // RushOrders is not in GetMenuItemsConfig, so it is added here; whether it is shown is
            // left to GetHiddenItems.
            items.Insert(0, MenuItemModelId.RushOrders);

            // When no preferences are saved, the empty list leaves the default order unchanged.
            foreach (var menuItemId in _sharedPreferences.MainMenuItemsConfig?
                .ToList()
                .OrderByDescending(elem => elem.Order)
                .Select(elem => elem.MenuItemId) ?? new List<MenuItemModelId>())
            {
                // Saved ids missing from the visible list are skipped, so a preference cannot
                // bring back an item the config hides.
                if (items.Contains(menuItemId))
                {
                    items.Remove(menuItemId);
                    items.Insert(0, menuItemId);
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Hidden ids go into a HashSet, so items added by several rules, such as Timers or
        /// MatStocktaking, appear once. Rules only ever add ids, so any single rule that hides an
        /// item is enough.
        /// </summary>
        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new HashSet<MenuItemModelId>(
                    GetMenuItemsConfig()
                        .Where(i => !i.Visible)
                        .Select(i => i.MenuItemId)
            );

            // Rush orders are shown only while at least one exists.
            if (_orderListRepo.GetRushOrders() == 0)
            {
                hiddenItems.Add(MenuItemModelId.RushOrders);
            }

            if (!Settings.RettigheterFlags.ResourcePlannerLicence)
            {
                hiddenItems.Add(MenuItemModelId.MyTasks);
            }
            // The hours-and-costs client licence hides Materials and, through the cascade at the
            // end, all of its sub items.
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.Materials);
            }
            if (_fileRepo.GetDepartmentDocumentsCount() == 0)
            {
                hiddenItems.Add(MenuItemModelId.DocDepartmentDocuments);
            }
            if (!Settings.QuoteCreateAllowed)
            {
                hiddenItems.Add(MenuItemModelId.Quotes);
            }
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_ONTABLET_MOBILITY))
            {
                hiddenItems.Add(MenuItemModelId.Equipment);
            }
            // Timers can also be added later by the lock condition; the set keeps a single entry.
            if (!_timerManager.IsTimersAvailable())
            {
                hiddenItems.Add(MenuItemModelId.Timers);
            }
            if (!_travelLogManager.HasTravelLogLicense())
            {
                hiddenItems.Add(MenuItemModelId.TravelLog);
            }
            if (!_orderEventsRepo.Any())
            {
                hiddenItems.Add(MenuItemModelId.Events);
            }
            if (!_quickListItemRepo.Any())
            {
                hiddenItems.Add(MenuItemModelId.HcAddToOrderFromQuicklist);
            }
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_HOURS_AND_COSTS_EXTENDED))
            {
                hiddenItems.Add(MenuItemModelId.HcAddToOrderMultiple);
            }
            // The weekly sign item stays visible only while there is something to sign.
            if (!_signatureBll.HasAnythingToSign)
            {
                hiddenItems.Add(MenuItemModelId.HcSignForWeek);
            }
            // && binds tighter than ||, so this reads: (store loaded and counting not allowed) or
            // the user has no store or the client licence is set. A null store with UserHasStore
            // true and no client licence therefore leaves stocktaking visible.
            if (_usersStore != null && !_usersStore.TellingTillatt || !Settings.UserHasStore || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatStocktaking);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatFindArticle);
            }
            // Purchase orders need the HPCBestilling right, the store-ordering licence and at
            // least one of own store, PurchaseToCompanyStore or HPCBestillingOrdre; the client
            // licence hides the item regardless.
            if ((!Settings.RettigheterFlags.HPCBestilling || !Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) ||
                (!Settings.UserHasStore && !Settings.RettigheterFlags.PurchaseToCompanyStore && !Settings.RettigheterFlags.HPCBestillingOrdre)) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatPurchaseOrders);
            }
            // Receipts need the store-ordering licence and at least one purchase order, store
            // movement or packing list matching its specification.
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) ||
                (!_bestillingRepo.Any(BestillingSpec.PurchaseOrders) &&
                 !_lagerendringRepo.Any(LagerendringSpec.StoreMovements) &&
                 !_pakkseddelRepo.Any(PakkseddelSpec.PackingLists)) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatReceipts);
            }
            // Delivery notes also require SuppliersForCommunicationExist to return true.
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) ||
                !_grossistFtpManager.SuppliersForCommunicationExist() || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatGetDeliveryNote);
            }
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) ||
                !Settings.UserHasStore || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatStockControl);
            }
            if (!Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING) ||
                !Settings.UserHasStore || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.MatStoreInformation);
            }

            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.DocTakePicture);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.DocCreateSketch);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.DocAddPictureFromGallery);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.DocAddFileFromStorage);
            }
            // The circuit-list items need the URL circuit list licence flag, and the Masterlink
            // and Eurolink entries below need the matching app reported as installed.
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || !Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_URL_CIRCUIT_LIST))
            {
                hiddenItems.Add(MenuItemModelId.DocAddCircuitList);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || !Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_URL_CIRCUIT_LIST))
            {
                hiddenItems.Add(MenuItemModelId.DocAddCircuitListFromServer);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || !_thirdPartyApps.MasterLinkInstalled)
            {
                hiddenItems.Add(MenuItemModelId.DocAddMasterlinkDocument);
            }
            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || !_thirdPartyApps.EuroLinkInstalled)
            {
                hiddenItems.Add(MenuItemModelId.DocAddEurolinkDocument);
            }

            if (Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist || !Settings.LisensInfo.HasFlag(LicenceTablet.FUNCTION_STORE_ORDERING))
            {
                hiddenItems.Add(MenuItemModelId.SettingsStoreAndOrdering);
            }

            // Same condition that IsLockedState checks first; Timers may already be in the set,
            // which the HashSet absorbs.
            if (Settings.IdKl == 0 || Settings.Multidevice == MultideviceEnum.LastState)
            {
                hiddenItems.Add(MenuItemModelId.Timers);
            }

            // Items the user switched off are added after the rule-based ones, so the cascade
            // below also covers a Materials item the user hid.
            _sharedPreferences.MainMenuItemsConfig?
                .ToList()
                .Where(elem => !elem.Visible)
                .ToList()
                .ForEach((elem) => hiddenItems.Add(elem.MenuItemId));

            // Hiding Materials hides all eight material sub items, whatever their own rules
            // decided.
            if (hiddenItems.Contains(MenuItemModelId.Materials))
            {
                hiddenItems.Add(MenuItemModelId.MatStocktaking);
                hiddenItems.Add(MenuItemModelId.MatAddToOrder);
                hiddenItems.Add(MenuItemModelId.MatFindArticle);
                hiddenItems.Add(MenuItemModelId.MatPurchaseOrders);
                hiddenItems.Add(MenuItemModelId.MatReceipts);
                hiddenItems.Add(MenuItemModelId.MatGetDeliveryNote);
                hiddenItems.Add(MenuItemModelId.MatStockControl);
                hiddenItems.Add(MenuItemModelId.MatStoreInformation);
            }

            return hiddenItems.ToArray();
        }

        /// <summary>
        /// The timer-manager lock is consulted only when TmsAndContinuousTimersInUse is set, so
        /// without it the first check alone decides. When this returns true, GetMenuItems offers
        /// only the settings subset and Timers.
        /// </summary>
        private bool IsLockedState()
        {
            //If id_kl is 0 (not set) or if multidevice is 2 (Låst) the app is in locked state
            if (Settings.IdKl == 0 || Settings.Multidevice == MultideviceEnum.LastState)
            {
                return true;
            }

            if (Settings.TmsAndContinuousTimersInUse && _timerManager.IsLocked())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a new array on each call, converting each id through the explicit
        /// MenuItemVisibility conversion. Its Visible flag drives both GetRootItemsOrder and
        /// GetHiddenItems, and the array order is the default root order before preferences apply;
        /// RushOrders is absent and handled separately.
        /// </summary>
        private MenuItemVisibility[] GetMenuItemsConfig()
        {
            return new[] {
                (MenuItemVisibility)MenuItemModelId.TravelLog,
                (MenuItemVisibility)MenuItemModelId.Orders,
                (MenuItemVisibility)MenuItemModelId.MyTasks,
                (MenuItemVisibility)MenuItemModelId.Absence,
                (MenuItemVisibility)MenuItemModelId.Events,
                (MenuItemVisibility)MenuItemModelId.HoursAndCosts,
                (MenuItemVisibility)MenuItemModelId.HcAddToOrder,
                (MenuItemVisibility)MenuItemModelId.HcAddToOrderFromQuicklist,
                (MenuItemVisibility)MenuItemModelId.HcAddToOrderMultiple,
                (MenuItemVisibility)MenuItemModelId.HcSignForWeek,
                (MenuItemVisibility)MenuItemModelId.HcHoursSummary,
                (MenuItemVisibility)MenuItemModelId.Materials,
                (MenuItemVisibility)MenuItemModelId.MatStocktaking,
                (MenuItemVisibility)MenuItemModelId.MatAddToOrder,
                (MenuItemVisibility)MenuItemModelId.MatFindArticle,
                (MenuItemVisibility)MenuItemModelId.MatPurchaseOrders,
                (MenuItemVisibility)MenuItemModelId.MatReceipts,
                (MenuItemVisibility)MenuItemModelId.MatGetDeliveryNote,
                (MenuItemVisibility)MenuItemModelId.MatStockControl,
                (MenuItemVisibility)MenuItemModelId.MatStoreInformation,
                (MenuItemVisibility)MenuItemModelId.Documents,
                (MenuItemVisibility)MenuItemModelId.DocTakePicture,
                (MenuItemVisibility)MenuItemModelId.DocCreateSketch,
                (MenuItemVisibility)MenuItemModelId.DocAddPictureFromGallery,
                (MenuItemVisibility)MenuItemModelId.DocAddFileFromStorage,
                (MenuItemVisibility)MenuItemModelId.DocAddCircuitList,
                (MenuItemVisibility)MenuItemModelId.DocAddCircuitListFromServer,
                (MenuItemVisibility)MenuItemModelId.DocAddMasterlinkDocument,
                (MenuItemVisibility)MenuItemModelId.DocAddEurolinkDocument,
                (MenuItemVisibility)MenuItemModelId.DocDepartmentDocuments,
                (MenuItemVisibility)MenuItemModelId.Quotes,
                (MenuItemVisibility)MenuItemModelId.Customers,
                (MenuItemVisibility)MenuItemModelId.Equipment,
                (MenuItemVisibility)MenuItemModelId.Timers,
                (MenuItemVisibility)MenuItemModelId.TimersStartTravel,
                (MenuItemVisibility)MenuItemModelId.TimersStartWork,
                (MenuItemVisibility)MenuItemModelId.TimersStartBreak,
                (MenuItemVisibility)MenuItemModelId.TimersCurrentOrder,
                (MenuItemVisibility)MenuItemModelId.TimeReport,
                (MenuItemVisibility)MenuItemModelId.Settings,
                (MenuItemVisibility)MenuItemModelId.SettingsConnections,
                (MenuItemVisibility)MenuItemModelId.SettingsMail,
                (MenuItemVisibility)MenuItemModelId.SettingsOrder,
                (MenuItemVisibility)MenuItemModelId.SettingsEditQuicklists,
                (MenuItemVisibility)MenuItemModelId.SettingsPicture,
                (MenuItemVisibility)MenuItemModelId.SettingsStoreAndOrdering,
                (MenuItemVisibility)MenuItemModelId.SettingsNotifications,
                (MenuItemVisibility)MenuItemModelId.SettingsReleaseNotes,
                (MenuItemVisibility)MenuItemModelId.SettingsBasicData,
                (MenuItemVisibility)MenuItemModelId.SettingsMenu,
                (MenuItemVisibility)MenuItemModelId.SettingsLanguage,
                (MenuItemVisibility)MenuItemModelId.SettingsSystemTools,
                (MenuItemVisibility)MenuItemModelId.SettingsOptions,
                (MenuItemVisibility)MenuItemModelId.SettingsAboutHandyman
            };
        }
    }
}
