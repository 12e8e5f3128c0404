/*
 * Builds and caches the app's menu definitions. Each MenuId maps to a MenuModel assembled from
 * MenuItemInfo entries, and each entry pairs a MenuItemModelId with a graphic, a localized text
 * and, for some, a HasIndicators flag. GetMenu looks a menu up in a static concurrent cache and,
 * on a miss, builds it once through InitializeMenuModel's switch. Item ids that several menus add
 * through AddFromShared also have definitions in SharedMenuItemsFactory; GetSharedItem builds
 * those on demand and keeps them in a second cache. GetMenuManagerType maps the same MenuId values
 * to a manager type, and ChangeLanguage empties both caches so the next requests rebuild
 * everything and read the localized strings again. Unknown menu ids make both switches throw
 * NotImplementedException, while unknown shared item ids yield null.
 */
using System;
using System.Collections.Concurrent;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Menu.Parameters;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// Every member is static, so the two caches are process-wide and shared by all callers, and
    /// the class holds no per-instance state. Menus are built lazily for each MenuId and kept until
    /// ChangeLanguage clears them. After the first build, later callers get the same cached
    /// MenuModel for that id, except when threads race on the first request (see GetMenu).
    /// </summary>
    public class MenuConfiguration
    {
        /// <summary>
        /// Cache of built menus keyed by MenuId. GetMenu writes entries through TryAdd, which keeps
        /// the first model stored for an id. The private AddMenu overloads write through the
        /// indexer, which replaces any existing model. ChangeLanguage empties the cache.
        /// ConcurrentDictionary lets readers and writers use it concurrently without extra locking,
        /// but it does not make building a menu and storing it a single atomic step.
        /// </summary>
        private static ConcurrentDictionary<MenuId, MenuModel> _menus = new ConcurrentDictionary<MenuId, MenuModel>();
        /// <summary>
        /// Cache of shared item definitions keyed by MenuItemModelId. Only GetSharedItem fills it,
        /// through GetOrAdd, and ChangeLanguage empties it. It can hold null values: an id that
        /// SharedMenuItemsFactory has no case for is stored with a null entry, so later lookups for
        /// that id return null without running the factory again.
        /// </summary>
        private static ConcurrentDictionary<MenuItemModelId, MenuItemInfo> _sharedMenuItems = new ConcurrentDictionary<MenuItemModelId, MenuItemInfo>();

        /// <summary>
        /// Returns the menu model for id, building it on the first request and reusing the cached
        /// instance afterwards. For example, the first GetMenu(MenuId.TimerMenu) misses the cache,
        /// builds a model with the three timer start entries and stores it; a second call finds it
        /// and returns that same object. After ChangeLanguage the next call builds a fresh model. A
        /// caller that kept a reference from before the clear still holds the old model with its
        /// old texts.
        /// </summary>
        public static MenuModel GetMenu(MenuId id)
        {
            // On a cache hit the model is returned without calling InitializeMenuModel. Its items,
            // texts and graphics are therefore whatever they were when it was first built, even if
            // the localized strings have changed since, until ChangeLanguage clears the cache.
            if (!_menus.TryGetValue(id, out MenuModel menu))
            {
                // If id has no case in InitializeMenuModel, NotImplementedException propagates
                // from here before anything is stored. Every later call for that id therefore
                // throws again, and no failed result is cached.
                menu = InitializeMenuModel(id);
                // Two threads that miss at the same time can each build their own model. TryAdd
                // stores whichever arrives first and leaves an existing entry untouched. Its bool
                // result is ignored, so a thread whose add did not take effect returns the model
                // it built itself, while later callers receive the stored one.
                _menus.TryAdd(id, menu);
            }

            return menu;
        }

        /// <summary>
        /// Returns the shared definition for menuItemId, running SharedMenuItemsFactory only when
        /// the cache has no entry yet. For example, GetSharedItem(MenuItemModelId.Sortings) yields
        /// an item with the Sortings id, the MenuItem_Sorting text, the SortAscending graphic and
        /// HasIndicators false, and later calls return that cached object. An id outside the
        /// factory's switch, such as MenuItemModelId.Orders, returns null, and that null is cached
        /// as well.
        /// </summary>
        public static MenuItemInfo GetSharedItem(MenuItemModelId menuItemId)
        {
            // GetOrAdd can run the factory more than once when threads race on the same missing
            // key. Only one result is stored, and every caller gets the stored value back. The
            // factory does nothing but create new MenuItemInfo objects, so an extra run has no
            // other effect.
            return _sharedMenuItems.GetOrAdd(menuItemId, SharedMenuItemsFactory);
        }

        /// <summary>
        /// Factory handed to GetOrAdd. It maps each shared item id to a new MenuItemInfo through
        /// CreateSharedItem and reads the localized text at the moment it runs. Whatever it returns
        /// is what every later GetSharedItem call for that id receives until ChangeLanguage clears
        /// the cache. Apart from concurrent races, it therefore runs once per id for each cache
        /// lifetime.
        /// </summary>
        private static MenuItemInfo SharedMenuItemsFactory(MenuItemModelId menuItemId)
        {
            // Ids with a case below are the ones that get shared definitions. AddFromShared is
            // called in this file with EquipmentHistory, Sortings, OrderListItemContextSignature
            // and the OrderMenu ids, and each of them has a case here, so GetSharedItem returns an
            // item for all of them. For an id without a case it returns null.
            switch (menuItemId)
            {
                // Pairs the EquipmentList_EquipmentHistory text with the TimersReport graphic.
                // EquipmentListContextMenu adds this entry among its own items. The indicator
                // argument is omitted, so CreateSharedItem's default leaves HasIndicators false.
                case MenuItemModelId.EquipmentHistory:
                    return CreateSharedItem(
                        MenuItemModelId.EquipmentHistory, LocalizedStrings.SharedStrings.EquipmentList_EquipmentHistory,
                        Resource.Graphics.Menu.TimersReport);

                // The generic Common_Add text with the Add graphic and no indicator flag.
                // StockTaking builds its own add entry with the same graphic under a separate id
                // instead of this one.
                case MenuItemModelId.CommonAdd:
                    return CreateSharedItem(
                        MenuItemModelId.CommonAdd, LocalizedStrings.SharedStrings.Common_Add, Resource.Graphics.Menu.Add);

                // This case and most of the OrderMenu cases below pass true as the fourth
                // argument, so CreateSharedItem sets HasIndicators on the item.
                // OrderMenuWorkLocation is the one OrderMenu case that leaves the flag false.
                case MenuItemModelId.OrderMenuHoursAndCosts:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuHoursAndCosts, LocalizedStrings.SharedStrings.Common_HoursAndCosts,
                        Resource.Graphics.Menu.HoursAndCosts, true);

                case MenuItemModelId.OrderMenuMaterial:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuMaterial, LocalizedStrings.SharedStrings.Material,
                        Resource.Graphics.Menu.Material, true);

                case MenuItemModelId.OrderMenuDescriptions:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuDescriptions, LocalizedStrings.SharedStrings.DescriptionList_Title,
                        Resource.Graphics.Menu.Info, true);

                // The documents entry uses the STS157_IDS_MENU_MAIN_DOC text, which the main
                // menu's DocDepartmentDocuments and the EquipmentHistoryDocuments entry also use
                // under their own ids.
                case MenuItemModelId.OrderMenuDocuments:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuDocuments, LocalizedStrings.SharedStrings.STS157_IDS_MENU_MAIN_DOC,
                        Resource.Graphics.Menu.Document, true);

                case MenuItemModelId.OrderMenuCustomer:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuCustomer, LocalizedStrings.SharedStrings.Customer_Si,
                        Resource.Graphics.Menu.Customers, true);

                // Takes its graphic from Resource.Graphics.Forms rather than
                // Resource.Graphics.Menu. It omits the indicator argument, so it is created with
                // HasIndicators false, unlike the other OrderMenu definitions.
                case MenuItemModelId.OrderMenuWorkLocation:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuWorkLocation, LocalizedStrings.SharedStrings.Work_Location,
                        Resource.Graphics.Forms.WorkLocation);

                case MenuItemModelId.OrderMenuEquipment:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuEquipment, LocalizedStrings.SharedStrings.Common_Equipment,
                        Resource.Graphics.Menu.Equipment, true);

                case MenuItemModelId.OrderMenuDefectDescription:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuDefectDescription, LocalizedStrings.SharedStrings.Defect_Description,
                        Resource.Graphics.Menu.DefectDescription, true);

                case MenuItemModelId.OrderMenuGeneral:
                    return CreateSharedItem(
                        MenuItemModelId.OrderMenuGeneral, LocalizedStrings.SharedStrings.General,
                        Resource.Graphics.Menu.Order, true);

                // OrderListItemContextSignature and UnsignedItems below are built from the same
                // MenuItem_SignOrder text and Signature graphic. Only the id tells the two
                // definitions apart.
                case MenuItemModelId.OrderListItemContextSignature:
                    return CreateSharedItem(
                        MenuItemModelId.OrderListItemContextSignature, LocalizedStrings.SharedStrings.MenuItem_SignOrder,
                        Resource.Graphics.Menu.Signature);

                case MenuItemModelId.UnsignedItems:
                    return CreateSharedItem(
                        MenuItemModelId.UnsignedItems, LocalizedStrings.SharedStrings.MenuItem_SignOrder,
                        Resource.Graphics.Menu.Signature);

                // Every menu in this file that calls AddFromShared with Sortings adds it as its
                // last item. OrderListMenu instead constructs its own MenuItemInfo with the same
                // id, text and graphic.
                case MenuItemModelId.Sortings:
                    return CreateSharedItem(
                        MenuItemModelId.Sortings, LocalizedStrings.SharedStrings.MenuItem_Sorting,
                        Resource.Graphics.Menu.SortAscending);

                // Any other id yields null instead of throwing, unlike the default branch of
                // InitializeMenuModel. GetOrAdd then caches that null under the id.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds one shared definition. Its parameters take the text before the icon, while the
        /// MenuItemInfo constructor takes the icon before the text, so the two are swapped when
        /// forwarded. Both are strings, so a pair passed in the wrong order still compiles; keep
        /// the order in mind when adding a case. hasIndicators defaults to false, so callers pass
        /// true only where HasIndicators must be set.
        /// </summary>
        private static MenuItemInfo CreateSharedItem(MenuItemModelId id, string text, string icon, bool hasIndicators = false)
        {
            return new MenuItemInfo(id, icon, text)
                   {
                       HasIndicators = hasIndicators
                   };
        }

        /// <summary>
        /// Builds a new MenuModel for id by chaining Add and AddFromShared calls, each returning a
        /// MenuModel so the next call can follow. Items are appended in the order written. Two Add
        /// forms appear. One takes a ready MenuItemInfo, whose constructor order is id, graphic,
        /// text and an optional fourth item id, with HasIndicators set through an object
        /// initializer. The other takes id, text and graphic as three separate arguments. Only
        /// GetMenu calls this method, and it caches the result.
        /// </summary>
        private static MenuModel InitializeMenuModel(MenuId id)
        {
            // Every case builds its model from scratch, and no case reads _menus, so one menu
            // never reuses another's MenuModel. Several menus do reuse item ids, though, such as
            // ListOptions, EquipmentHistoryRefresh and Sortings. A handler keyed on one of those
            // ids can therefore be reached from more than one menu.
            switch (id)
            {
                // The main menu is the only case that passes a fourth MenuItemInfo argument. Six
                // entries carry MenuItemModelId.Materials there and fourteen carry
                // MenuItemModelId.Settings, and each group is added directly after the Materials
                // or Settings entry itself. The deeper indentation of those lines is layout only;
                // what reaches the model is the order of the Add calls and that fourth argument.
                case MenuId.MainMenu:
                    // Ten of the fourteen entries without a fourth argument set HasIndicators;
                    // Absence, Materials, Customers and Settings do not. Among the grouped
                    // entries, MatStocktaking, MatPurchaseOrders, MatReceipts and
                    // SettingsEditQuicklists set it. SettingsLanguage takes its graphic from
                    // Resource.Graphics.SettingsIcons instead of Resource.Graphics.Menu.
                    // SettingsOptions reuses the Gearwheels graphic of the Settings entry itself,
                    // and SettingsStoreAndOrdering shares the Store graphic with MatStockControl.
                    MenuModel mainMenu = new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.Orders, Resource.Graphics.Menu.Order,
                            LocalizedStrings.SharedStrings.MainMenu_Orders) {HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.TravelLog, Resource.Graphics.Menu.VanRays,
                            LocalizedStrings.SharedStrings.Menu_TravelLog) {HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.RushOrders, Resource.Graphics.Menu.RushOrder,
                            LocalizedStrings.SharedStrings.Menu_RushOrders) {HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.MyTasks, Resource.Graphics.Menu.MyTasks,
                            LocalizedStrings.SharedStrings.Menu_MyTasks)
                             {
                                 HasIndicators = true
                             })
                        .Add(new MenuItemInfo(MenuItemModelId.Absence, Resource.Graphics.Menu.Absence,
                            LocalizedStrings.SharedStrings.Menu_Absence))
                        .Add(new MenuItemInfo(MenuItemModelId.HoursAndCosts, Resource.Graphics.Menu.HoursSummary,
                                LocalizedStrings.SharedStrings.HoursAndCosts_Summary) { HasIndicators = true })
                            .Add(new MenuItemInfo(MenuItemModelId.Materials, Resource.Graphics.Menu.Material,
                                LocalizedStrings.SharedStrings.Common_MaterialsAndStore))
                                    .Add(new MenuItemInfo(MenuItemModelId.MatStocktaking, Resource.Graphics.Menu.Stocktaking,
                                        LocalizedStrings.SharedStrings.Materials_Stocktaking, MenuItemModelId.Materials){HasIndicators = true})
                                    .Add(new MenuItemInfo(MenuItemModelId.MatFindArticle, Resource.Graphics.Menu.FindArticle,
                                            LocalizedStrings.SharedStrings.Materials_FindArticle, MenuItemModelId.Materials))
                                    .Add(new MenuItemInfo(MenuItemModelId.MatPurchaseOrders, Resource.Graphics.Menu.PurchaseOrder,
                                        LocalizedStrings.SharedStrings.LAS203_IDS_BESTILL, MenuItemModelId.Materials){HasIndicators = true})
                                    .Add(new MenuItemInfo(MenuItemModelId.MatReceipts, Resource.Graphics.Menu.Receipts,
                                        LocalizedStrings.SharedStrings.NPS439_IDS_RECEIPTS, MenuItemModelId.Materials){HasIndicators = true})
                                    .Add(new MenuItemInfo(MenuItemModelId.MatGetDeliveryNote, Resource.Graphics.Menu.DeliveryNote,
                                        LocalizedStrings.SharedStrings.NPS327_IDS_GET_DELIVERY_NOTE, MenuItemModelId.Materials))
                                    .Add(new MenuItemInfo(MenuItemModelId.MatStockControl, Resource.Graphics.Menu.Store,
                                            LocalizedStrings.SharedStrings.Materials_StockControl, MenuItemModelId.Materials))
                            .Add(new MenuItemInfo(MenuItemModelId.DocDepartmentDocuments, Resource.Graphics.Menu.DepartmentDocuments,
                                LocalizedStrings.SharedStrings.STS157_IDS_MENU_MAIN_DOC){HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.Quotes, Resource.Graphics.Menu.Quote,
                                LocalizedStrings.SharedStrings.quotesCaption) {HasIndicators = true})
                            .Add(new MenuItemInfo(MenuItemModelId.Customers, Resource.Graphics.Menu.Customers,
                                LocalizedStrings.SharedStrings.Common_Customers))
                        .Add(new MenuItemInfo(MenuItemModelId.Equipment, Resource.Graphics.Menu.Equipment,
                                LocalizedStrings.SharedStrings.Common_Equipment) {HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.Events, Resource.Graphics.Menu.Events,
                            LocalizedStrings.SharedStrings.events){HasIndicators = true})
                        .Add(new MenuItemInfo(MenuItemModelId.Timers, Resource.Graphics.Menu.Timer,
                                LocalizedStrings.SharedStrings.NPS528_IDS_TIMERS) {HasIndicators = true})
                            .Add(new MenuItemInfo(MenuItemModelId.Settings, Resource.Graphics.Menu.Gearwheels,
                                    LocalizedStrings.SharedStrings.Common_Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsConnections, Resource.Graphics.Menu.Connections,
                                        LocalizedStrings.SharedStrings.Common_Connections, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsEmail, Resource.Graphics.Menu.Mail,
                                        LocalizedStrings.SharedStrings.ContactList_Email, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsOrder, Resource.Graphics.Menu.Order,
                                    LocalizedStrings.SharedStrings.Common_Order,
                                    MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsEditQuicklists, Resource.Graphics.Menu.EditQuicklist,
                                        LocalizedStrings.SharedStrings.NPS548_IDS_EDIT_QUICK_LIST, MenuItemModelId.Settings)
                                    { HasIndicators = true })
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsPicture, Resource.Graphics.Menu.Picture,
                                        LocalizedStrings.SharedStrings.Common_Picture, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsStoreAndOrdering,
                                        Resource.Graphics.Menu.Store,
                                        LocalizedStrings.SharedStrings.LAS208_IDS_TITTEL, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsNotifications,
                                        Resource.Graphics.Menu.Notifications,
                                        LocalizedStrings.SharedStrings.notifications, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsReleaseNotes, Resource.Graphics.Menu.Info,
                                    LocalizedStrings.SharedStrings.Settings_ReleaseNotes, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsBasicData, Resource.Graphics.Menu.BasicData,
                                    LocalizedStrings.SharedStrings.STS128_IDS_MENU_CONF_BASICDATA,
                                        MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsMenu, Resource.Graphics.Menu.MenuSettings,
                                    LocalizedStrings.SharedStrings.STS126_IDS_MENU,
                                        MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsLanguage,
                                        Resource.Graphics.SettingsIcons.FlagGreatBritain,
                                        LocalizedStrings.SharedStrings.Settings_Language,
                                        MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsSystemTools, Resource.Graphics.Menu.Toolbox,
                                        LocalizedStrings.SharedStrings.Settings_SystemTools,
                                        MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsOptions, Resource.Graphics.Menu.Gearwheels,
                                        LocalizedStrings.SharedStrings.Settings_Options, MenuItemModelId.Settings))
                                .Add(new MenuItemInfo(MenuItemModelId.SettingsAboutHandyman, Resource.Graphics.Menu.About,
                                    LocalizedStrings.SharedStrings.Settings_About, MenuItemModelId.Settings));

                    // The built menu is returned without being stored. GetMenu is what puts it
                    // into _menus.
                    return mainMenu;

                // The order content menu mixes AddFromShared entries with locally built ones. Its
                // shared ids (DefectDescription, Equipment, HoursAndCosts, Material, Descriptions,
                // Documents, Customer, General, WorkLocation) are also added by QuoteMenu, so both
                // menus use the same ids for those entries. The order differs between the two
                // menus: here DefectDescription comes first.
                case MenuId.OrderMenuScreenContent:
                    // Every locally built entry in this menu except OrderMenuContract sets
                    // HasIndicators. The shared definitions used here all have the flag set in
                    // SharedMenuItemsFactory except OrderMenuWorkLocation. OrderMenuCustomer2 sits
                    // directly after the shared OrderMenuCustomer with its own id and Customer2
                    // text. OrderMenuParticipants takes its graphic from Resource.Graphics.Forms.
                    MenuModel content = new MenuModel()
                        .AddFromShared(MenuItemModelId.OrderMenuDefectDescription)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuServiceTasks,
                            Resource.Graphics.Menu.ServiceTasks, LocalizedStrings.SharedStrings.Service_Tasks)
                            { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuEquipment)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuContract,
                                Resource.Graphics.Menu.Contract, LocalizedStrings.SharedStrings.Contract_And_Service_Level))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuMyTasks,
                            Resource.Graphics.Menu.MyTasks, LocalizedStrings.SharedStrings.Menu_MyTasks)
                        { HasIndicators = true })
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuEvents,
                            Resource.Graphics.Menu.Events, LocalizedStrings.SharedStrings.events)
                        { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuHoursAndCosts)
                        .AddFromShared(MenuItemModelId.OrderMenuMaterial)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuPurchaseOrders, Resource.Graphics.Menu.PurchaseOrder,
                            LocalizedStrings.SharedStrings.Purchase_Order_Si) { HasIndicators = true })
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuCheckLists, Resource.Graphics.Menu.Checklists,
                            LocalizedStrings.SharedStrings.Checklists_Pl) { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuDescriptions)
                        .AddFromShared(MenuItemModelId.OrderMenuDocuments)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuContacts, Resource.Graphics.Menu.Contacts,
                            LocalizedStrings.SharedStrings.Contacts_Pl) { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuCustomer)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuCustomer2, Resource.Graphics.Menu.Customers,
                            LocalizedStrings.SharedStrings.Customer2) { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuGeneral)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuMessages, Resource.Graphics.Menu.Messages,
                            LocalizedStrings.SharedStrings.Messages) { HasIndicators = true })
                        .AddFromShared(MenuItemModelId.OrderMenuWorkLocation)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderMenuParticipants, Resource.Graphics.Forms.Participant,
                            LocalizedStrings.SharedStrings.Common_Participants) { HasIndicators = true });

                    return content;

                // OrderListMenu builds its Sortings and UnsignedItems entries with new
                // MenuItemInfo instead of AddFromShared. They get the same text and graphic as the
                // shared definitions but are separate objects, not the ones held in
                // _sharedMenuItems. The last entry uses the three-argument Add, which takes id,
                // text, graphic, the reverse of the constructor's graphic-then-text.
                case MenuId.OrderListMenu:
                    // EquipmentHistoryRefresh with Common_Refresh text is also the refresh entry
                    // in DocumentListMenu and ChecklistListMenu. The same id therefore appears in
                    // menus mapped to OrderListMenuManager, DocumentListMenuManager and
                    // ChecklistListMenuManager.
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListContextMap, Resource.Graphics.Menu.Map,
                            LocalizedStrings.SharedStrings.MenuItem_ShowAllOrdersOnTheMap))
                        .Add(new MenuItemInfo(MenuItemModelId.ListOptions, Resource.Graphics.Menu.Settings,
                            LocalizedStrings.SharedStrings.MenuItem_Grouping))
                        .Add(new MenuItemInfo(MenuItemModelId.Sortings, Resource.Graphics.Menu.SortAscending,
                            LocalizedStrings.SharedStrings.MenuItem_Sorting))
                        .Add(new MenuItemInfo(MenuItemModelId.UnsignedItems, Resource.Graphics.Menu.Signature,
                            LocalizedStrings.SharedStrings.MenuItem_SignOrder))
                        .Add(MenuItemModelId.EquipmentHistoryRefresh,
                            LocalizedStrings.SharedStrings.Common_Refresh, Resource.Graphics.Menu.Refresh);

                // Eighteen entries for a single order in the list. The signature entry comes from
                // the shared OrderListItemContextSignature definition, and all the others are
                // built in place. EquipmentHistoryServiceOrderReport appears here with the
                // Report_ServiceReport text, so that id is also reachable from this menu.
                case MenuId.OrderListItemContextMenu:
                    // Finish and Unfinish are both added; nothing here chooses between them.
                    // Unfinish uses Resource.Graphics.Controls.CheckGrey rather than a Menu
                    // graphic. OrderMenuScreenMenu has the same pair under OrderContext ids.
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextTimers, Resource.Graphics.Menu.Timer,
                            LocalizedStrings.SharedStrings.MenuItem_Timers))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextMap, Resource.Graphics.Menu.Map,
                            LocalizedStrings.SharedStrings.MenuItem_OrderOnMap))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextReport, Resource.Graphics.Menu.Printer,
                            LocalizedStrings.SharedStrings.MenuItem_OrderReport))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextHoursReport,
                            Resource.Graphics.Menu.HoursSummary,
                            LocalizedStrings.SharedStrings.Report_HoursReport))
                        .Add(new MenuItemInfo(MenuItemModelId.EquipmentHistoryServiceOrderReport,
                            Resource.Graphics.Menu.ServiceTasks,
                            LocalizedStrings.SharedStrings.Report_ServiceReport))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextPurhcaseOrders,
                            Resource.Graphics.Menu.PurchaseOrder,
                            LocalizedStrings.SharedStrings.MenuItem_PurchaseOrders))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextAddPurchaseOrder,
                            Resource.Graphics.Menu.PurchaseOrderAdd,
                            LocalizedStrings.SharedStrings.MenuItem_AddToPurchaseOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextFinish, Resource.Graphics.Menu.Finished,
                            LocalizedStrings.SharedStrings.MenuItem_FinishOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextUnfinish,
                            Resource.Graphics.Controls.CheckGrey,
                            LocalizedStrings.SharedStrings.MenuItem_UnfinishOrder))
                        .AddFromShared(MenuItemModelId.OrderListItemContextSignature)
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextActivateFreeOrder,
                            Resource.Graphics.Menu.ActivateFreeOrder,
                            LocalizedStrings.SharedStrings.MenuItem_ActivateFreeOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextChangeToFreeOrder,
                            Resource.Graphics.Menu.ChangeToFreeOrder,
                            LocalizedStrings.SharedStrings.MenuItem_ChangeToFreeOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextDelete, Resource.Graphics.Menu.Delete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextCall,
                            Resource.Graphics.Menu.PhoneCall,
                            LocalizedStrings.SharedStrings.MenuItem_PhoneCall))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextReject, Resource.Graphics.Menu.Reject,
                            LocalizedStrings.SharedStrings.MenuItem_Reject))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextCopy, Resource.Graphics.Menu.Copy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextAddToFavorites,
                            Resource.Graphics.Menu.AddToFavorites,
                            LocalizedStrings.SharedStrings.Common_AddToFavorites))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderListItemContextRemoveFromFavorites,
                            Resource.Graphics.Menu.RemoveFromFavorites,
                            LocalizedStrings.SharedStrings.Common_RemoveFromFavorites));

                // Five order actions, all built in place. OrderContextReport appears again, with
                // Common_Report text instead of MenuItem_OrderReport, as the only entry of
                // UnsignedItemsMenu.
                case MenuId.OrderMenuScreenMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.OrderContextTakePicture, Resource.Graphics.Menu.Camera,
                            LocalizedStrings.SharedStrings.MenuItem_TakePicture))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderContextAddQuote, Resource.Graphics.Menu.QuoteAdd,
                            LocalizedStrings.SharedStrings.MenuItem_NewQuote))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderContextReport, Resource.Graphics.Menu.Printer,
                            LocalizedStrings.SharedStrings.MenuItem_OrderReport))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderContextFinish, Resource.Graphics.Menu.Finished,
                            LocalizedStrings.SharedStrings.MenuItem_FinishOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.OrderContextUnfinish,
                                Resource.Graphics.Controls.CheckGrey,
                                LocalizedStrings.SharedStrings.MenuItem_UnfinishOrder));

                // Holds nothing but the shared Sortings entry. CustomerListContextMenu,
                // PurchaseOrderListMenu, QuoteHoursAndCostsListMenu, QuoteMaterialsListMenu,
                // QuickListMenu, DeliveryNoteListMenu and DeliveryNoteSuppliersListMenu are built
                // the same way. All eight map to AMenuManager in GetMenuManagerType.
                case MenuId.DescriptionListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Copy comes before Delete. The AbsenceListItem, QuoteHoursAndCostsListItem,
                // QuoteMaterialsListItem and QuickListItem context menus follow the same two-entry
                // pattern with their own ids. GroupingsListsItemContextMenu lists the pair the
                // other way round.
                case MenuId.DescriptionListItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.DescriptionListItemContextCopy, Resource.Graphics.Menu.Copy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy))
                        .Add(new MenuItemInfo(MenuItemModelId.DescriptionListItemContextDelete,
                            Resource.Graphics.Menu.Delete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete));

                // Besides Copy and Delete this menu has two move entries.
                // HoursAndCostListItemContextMove carries the CopyFromQuoteToOrder text with the
                // CopyToOrder graphic. HoursAndCostListItemContextMoveToAnotherOrder carries
                // MenuItem_MoveToAnotherOrder with the MoveEntryToAnotherOrder graphic.
                case MenuId.HoursAndCostListItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.HoursAndCostListItemContextCopy, Resource.Graphics.Menu.Copy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy))
                        .Add(new MenuItemInfo(MenuItemModelId.HoursAndCostListItemContextDelete,
                            Resource.Graphics.Menu.Delete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete))
                        .Add(new MenuItemInfo(MenuItemModelId.HoursAndCostListItemContextMove,
                            Resource.Graphics.Menu.CopyToOrder,
                            LocalizedStrings.SharedStrings.CopyFromQuoteToOrder))
                        .Add(new MenuItemInfo(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrder,
                            Resource.Graphics.Menu.MoveEntryToAnotherOrder,
                            LocalizedStrings.SharedStrings.MenuItem_MoveToAnotherOrder));

                // Start entries for travel, work and break, in that order, each with its own
                // timer-start graphic. GetMenuManagerType maps this menu to TimerMenuManager.
                case MenuId.TimerMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.ContextTimersStartTravel,
                            Resource.Graphics.Menu.TravelTimerStart,
                            LocalizedStrings.SharedStrings.STS135_IDS_MENU_HOURS_TIMSTART))
                        .Add(new MenuItemInfo(MenuItemModelId.ContextTimersStartWork,
                            Resource.Graphics.Menu.WorkTimerStart,
                            LocalizedStrings.SharedStrings.STS136_IDS_MENU_HOURS_WORKSTART))
                        .Add(new MenuItemInfo(MenuItemModelId.ContextTimersStartBreak,
                            Resource.Graphics.Menu.BreakTimerStart,
                            LocalizedStrings.SharedStrings.CCS321_IDS_MENU_HOURS_BREAKSTART));

                // Both signature entries use the Finished graphic and differ only in id and text.
                case MenuId.SignatureMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.UserSignature, Resource.Graphics.Menu.Finished,
                            LocalizedStrings.SharedStrings.Order_User_Signature))
                        .Add(new MenuItemInfo(MenuItemModelId.CustomerSignature, Resource.Graphics.Menu.Finished,
                            LocalizedStrings.SharedStrings.Order_Customer_Signature));

                // A single report entry that reuses the OrderContextReport id. This menu maps to
                // the plain AMenuManager, not to OrderMenuManager, which handles
                // OrderMenuScreenMenu where the same id appears.
                case MenuId.UnsignedItemsMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.OrderContextReport,
                            LocalizedStrings.SharedStrings.Common_Report,
                            Resource.Graphics.Menu.Printer);

                // Uses the three-argument Add (id, text, graphic) for all of its own entries, and
                // Sortings closes the list. HoursAndCostListTravelLog repeats the Menu_TravelLog
                // text and VanRays graphic of the main menu's TravelLog entry under a different
                // id.
                case MenuId.HoursAndCostListMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.HoursAndCostListAddFromQuicklist,
                            LocalizedStrings.SharedStrings.Menu_AddToOrder_QuickList,
                            Resource.Graphics.Menu.AddFromQuicklist)
                        .Add(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrderAll,
                            LocalizedStrings.SharedStrings.MenuItem_MoveToAnotherOrderAll,
                            Resource.Graphics.Menu.MoveEntryToAnotherOrder)
                        .Add(MenuItemModelId.HoursAndCostListTravelLog, LocalizedStrings.SharedStrings.Menu_TravelLog,
                            Resource.Graphics.Menu.VanRays)
                        .Add(MenuItemModelId.HoursAndCostListMoveRegistrationFromQuoteToOrder,
                            LocalizedStrings.SharedStrings.CopyFromQuoteToOrderMultiple,
                            Resource.Graphics.Menu.CopyToOrder)
                        .Add(MenuItemModelId.HoursAndCostListReport,
                            LocalizedStrings.SharedStrings.HoursAndCostList_HoursSummary,
                            Resource.Graphics.Menu.TimersReport)
                        .AddFromShared(MenuItemModelId.Sortings);

                // ListOptions has Common_ListOptions text here, as in MaterialSearchMenu.
                // OrderListMenu, InstallationListScreenMenu, EventListMenu and
                // TravelLogContextMenu give the same id MenuItem_Grouping text instead. The text
                // shown for ListOptions therefore depends on which menu it came from.
                case MenuId.MaterialListMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.MaterialListItemContextMoveToAnotherOrderAll,
                            LocalizedStrings.SharedStrings.MenuItem_MoveToAnotherOrderAll,
                            Resource.Graphics.Menu.MoveEntryToAnotherOrder)
                        .Add(MenuItemModelId.MaterialListMoveQuoteOrder,
                            LocalizedStrings.SharedStrings.CopyFromQuoteToOrderMultiple,
                            Resource.Graphics.Menu.CopyToOrder)
                        .Add(MenuItemModelId.ListOptions, LocalizedStrings.SharedStrings.Common_ListOptions,
                            Resource.Graphics.Menu.Settings)
                        .AddFromShared(MenuItemModelId.Sortings);

                // Nine entries for a single material line, including the add, remove and replace
                // installed material actions. MaterialListItemShowPackageContent takes its graphic
                // from Resource.Graphics.ListItem rather than Resource.Graphics.Menu.
                case MenuId.MaterialListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.MaterialListItemCopy, LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.MaterialListItemDelete, LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.MaterialListItemTotalForArticle,
                            LocalizedStrings.SharedStrings.MaterialList_TotalForArticle,
                            Resource.Graphics.Menu.Sum)
                        .Add(MenuItemModelId.MaterialListItemAddInstalled,
                            LocalizedStrings.SharedStrings.MaterialList_AddInstalledMaterial,
                            Resource.Graphics.Menu.MaterialAdd)
                        .Add(MenuItemModelId.MaterialListItemRemoveInstalled,
                            LocalizedStrings.SharedStrings.MaterialList_RemoveInstalledMaterial,
                            Resource.Graphics.Menu.MaterialRemove)
                        .Add(MenuItemModelId.MaterialListItemReplaceInstalled,
                            LocalizedStrings.SharedStrings.MaterialList_ReplaceInstalledMaterial,
                            Resource.Graphics.Menu.MaterialReplace)
                        .Add(MenuItemModelId.MaterialListItemMoveQuoteOrder,
                            LocalizedStrings.SharedStrings.CopyFromQuoteToOrder,
                            Resource.Graphics.Menu.CopyToOrder)
                        .Add(MenuItemModelId.MaterialListItemContextMoveToAnotherOrder,
                            LocalizedStrings.SharedStrings.MenuItem_MoveToAnotherOrder,
                            Resource.Graphics.Menu.MoveEntryToAnotherOrder)
                        .Add(MenuItemModelId.MaterialListItemShowPackageContent,
                            LocalizedStrings.SharedStrings.MaterialSearchList_ShowPackageContent,
                            Resource.Graphics.ListItem.Package);

                // MaterialSearchDeletePicklist uses the generic MenuItem_Delete text and Delete
                // graphic. Only its id separates it from the other delete entries in this file.
                case MenuId.MaterialSearchMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.MaterialSearchDeletePicklist,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.ListOptions,
                            LocalizedStrings.SharedStrings.Common_ListOptions,
                            Resource.Graphics.Menu.Settings)
                        .AddFromShared(MenuItemModelId.Sortings);

                // Six entries. The show-package entry shares its text and ListItem.Package graphic
                // with MaterialListItemShowPackageContent but has its own id.
                case MenuId.MaterialSearchListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.MaterialSearchListMaterialInfo,
                            LocalizedStrings.SharedStrings.MaterialSearchList_MaterialInfo,
                            Resource.Graphics.Menu.MaterialInfo)
                        .Add(MenuItemModelId.MaterialSearchListAddToFavorites,
                            LocalizedStrings.SharedStrings.MaterialSearchList_AddToFavorites,
                            Resource.Graphics.Menu.AddToFavorites)
                        .Add(MenuItemModelId.MaterialSearchListRemoveFromFavorites,
                            LocalizedStrings.SharedStrings.MaterialSearchList_RemoveFromFavorites,
                            Resource.Graphics.Menu.RemoveFromFavorites)
                        .Add(MenuItemModelId.MaterialSearchListItemRequest,
                            LocalizedStrings.SharedStrings.MaterialSearchList_ArticleQuery,
                            Resource.Graphics.Menu.ItemRequest)
                        .Add(MenuItemModelId.MaterialSearchListPlusMinus,
                            LocalizedStrings.SharedStrings.MaterialSearchList_ChangeAmount,
                            Resource.Graphics.Menu.MaterialChangeAmount)
                        .Add(MenuItemModelId.MaterialSearchListShowPackageContent,
                            LocalizedStrings.SharedStrings.MaterialSearchList_ShowPackageContent, 
                            Resource.Graphics.ListItem.Package);

                // Ten entries: seven that add or create documents, two layout switches and the
                // refresh entry under EquipmentHistoryRefresh. Both the list-view and grid-view
                // entries are always added; nothing here picks one based on the current layout.
                case MenuId.DocumentListMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.DocumentListAddFromGallery,
                            LocalizedStrings.SharedStrings.DocumentsList_AddPictureGallery,
                            Resource.Graphics.Menu.Picture)
                        .Add(MenuItemModelId.DocumentListMakeSketch,
                            LocalizedStrings.SharedStrings.DocumentsList_CreateSketch,
                            Resource.Graphics.Menu.CreateSketch)
                        .Add(MenuItemModelId.DocumentListAddCircuitList,
                            LocalizedStrings.SharedStrings.DocumentsList_AddCircuitList,
                            Resource.Graphics.Menu.CircuitList)
                        .Add(MenuItemModelId.DocumentListImportCircuitList,
                            LocalizedStrings.SharedStrings.DocumentsList_ImportCircuitList,
                            Resource.Graphics.Menu.ImportCircuitList)
                        .Add(MenuItemModelId.DocumentListAddWord,
                            LocalizedStrings.SharedStrings.DocumentsList_AddWord,
                            Resource.Graphics.Menu.AddWord)
                        .Add(MenuItemModelId.DocumentListAddExcel,
                            LocalizedStrings.SharedStrings.DocumentsList_AddExcel,
                            Resource.Graphics.Menu.AddExcel)
                        .Add(MenuItemModelId.DocumentListAddFromTemplate,
                            LocalizedStrings.SharedStrings.DocumentsList_AddFromTemplate,
                            Resource.Graphics.Menu.AddDocument)
                        .Add(MenuItemModelId.DocumentListSwitchToListView,
                            LocalizedStrings.SharedStrings.DocumentsList_SwitchToListView,
                            Resource.Graphics.Menu.LayoutMode_List)
                        .Add(MenuItemModelId.DocumentListSwitchToGridView,
                            LocalizedStrings.SharedStrings.DocumentsList_SwitchToGridView,
                            Resource.Graphics.Menu.LayoutMode_Grid)
                        .Add(MenuItemModelId.EquipmentHistoryRefresh,
                            LocalizedStrings.SharedStrings.Common_Refresh,
                            Resource.Graphics.Menu.Refresh);

                // Seven entries. DocumentListItemPrint and CircuitListList_Report both use the
                // Printer graphic. DocumentListItemEditProperties uses the Signature graphic, and
                // the edit-content entry borrows the PurchaseOrderListItem_ContextMenu_Edit text.
                case MenuId.DocumentListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.DocumentListItemEditContent,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Edit,
                            Resource.Graphics.Menu.EditPencilYellow)
                        .Add(MenuItemModelId.DocumentListItemEditProperties,
                            LocalizedStrings.SharedStrings.Common_EditProperties,
                            Resource.Graphics.Menu.Signature)
                        .Add(MenuItemModelId.DocumentListItemPrint, LocalizedStrings.SharedStrings.DocumentsList_Print,
                            Resource.Graphics.Menu.Printer)
                        .Add(MenuItemModelId.CircuitListList_Report, LocalizedStrings.SharedStrings.Common_Report,
                            Resource.Graphics.Menu.Printer)
                        .Add(MenuItemModelId.DocumentListItemDelete, LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.DocumentListItemGet, LocalizedStrings.SharedStrings.DocumentsList_Get,
                            Resource.Graphics.Menu.GetDocument)
                        .Add(MenuItemModelId.DocumentListItemRemove,
                            LocalizedStrings.SharedStrings.DocumentsList_Remove,
                            Resource.Graphics.Menu.RemoveDocument);

                // Only a refresh entry, again under the EquipmentHistoryRefresh id, followed by
                // Sortings.
                case MenuId.ChecklistListMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.EquipmentHistoryRefresh,
                            LocalizedStrings.SharedStrings.Common_Refresh,
                            Resource.Graphics.Menu.Refresh)
                        .AddFromShared(MenuItemModelId.Sortings);

                // Eight entries for a single checklist. ChecklistListItemTakePicture uses the
                // TakePicture graphic, whereas the other take-picture entries in this file use the
                // Camera graphic.
                case MenuId.ChecklistListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.ChecklistListItemConformityDeclaration,
                            LocalizedStrings.SharedStrings.ChecklistList_ConformityDeclaration,
                            Resource.Graphics.Menu.DeclarationOfConformity)
                        .Add(MenuItemModelId.ChecklistListItemSignature,
                            LocalizedStrings.SharedStrings.ChecklistList_Signature,
                            Resource.Graphics.Menu.Signature)
                        .Add(MenuItemModelId.ChecklistListItemEditProperties,
                            LocalizedStrings.SharedStrings.ChecklistList_ChecklistProperties,
                            Resource.Graphics.Menu.Info)
                        .Add(MenuItemModelId.ChecklistListItemReport,
                            LocalizedStrings.SharedStrings.Report_ChecklistReport,
                            Resource.Graphics.Menu.Printer)
                        .Add(MenuItemModelId.ChecklistListItemCopy, LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.ChecklistListItemDelete, LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.ChecklistListItemTakePicture,
                            LocalizedStrings.SharedStrings.MenuItem_TakePicture,
                            Resource.Graphics.Menu.TakePicture)
                        .Add(MenuItemModelId.ChecklistListItemShowDocuments,
                            LocalizedStrings.SharedStrings.ChecklistList_ShowDocuments,
                            Resource.Graphics.Menu.ChecklistDocuments);

                // Five entries: a repair quote, a service report, two equipment-history entries
                // and equipment comments. GetMenuManagerType maps this menu to
                // ChecklistContentMenuManager.
                case MenuId.CommonItemContentMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.CommonItemContentAddRepairQuote,
                            LocalizedStrings.SharedStrings.ChecklistContent_AddRepairQuote,
                            Resource.Graphics.Menu.QuoteAdd)
                        .Add(MenuItemModelId.CommonItemContentShowReport,
                            LocalizedStrings.SharedStrings.Report_ServiceReport,
                            Resource.Graphics.Menu.Printer)
                        .Add(MenuItemModelId.CommonItemContentEquipmentHistory,
                            LocalizedStrings.SharedStrings.ChecklistContent_EquipmentHistory,
                            Resource.Graphics.Menu.HoursSummary)
                        .Add(MenuItemModelId.CommonItemContentRefreshEquipmentHistory,
                            LocalizedStrings.SharedStrings.ChecklistContent_RefreshEquipmentHistory,
                            Resource.Graphics.Menu.Refresh)
                        .Add(MenuItemModelId.CommonItemShowEquipmentComments,
                            LocalizedStrings.SharedStrings.ServiceTasksList_EquipmentComments,
                            Resource.Graphics.Menu.Messages);

                // Delete first, then Copy; the other copy-and-delete context menus here use the
                // opposite order.
                case MenuId.GroupingsListsItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.GroupingsListsItemDelete,
                            Resource.Graphics.Menu.Delete, LocalizedStrings.SharedStrings.MenuItem_Delete))
                        .Add(new MenuItemInfo(MenuItemModelId.GroupingsListsItemCopy, Resource.Graphics.Menu.Copy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy));

                // The first entry shows a path. The other four have ids and texts that name a map
                // type: default, satellite, terrain and street view.
                case MenuId.MapContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.MapShowPath,
                            LocalizedStrings.SharedStrings.Map_ContextShowPath,
                            Resource.Graphics.Menu.Navigate)
                        .Add(MenuItemModelId.MapDefault,
                            LocalizedStrings.SharedStrings.Map_ContextDefaultType,
                            Resource.Graphics.Menu.DefaultMap)
                        .Add(MenuItemModelId.MapSatellite,
                            LocalizedStrings.SharedStrings.Map_ContextSatelliteType,
                            Resource.Graphics.Menu.SatelliteMap)
                        .Add(MenuItemModelId.MapTerrain,
                            LocalizedStrings.SharedStrings.Map_ContextTerrainType,
                            Resource.Graphics.Menu.TerrainMap)
                        .Add(MenuItemModelId.MapStreetView,
                            LocalizedStrings.SharedStrings.Map_ContextStreetViewType,
                            Resource.Graphics.Menu.StreetView);

                // The first entry's text is built with string.Format from a pattern and a default
                // argument at the moment the menu is built. Because the model is cached, that
                // formatted text stays fixed for later GetMenu calls until ChangeLanguage. A
                // pattern containing a placeholder index above {0} would make string.Format throw
                // FormatException, and GetMenu for this menu would then fail without caching
                // anything.
                case MenuId.ParticipantsListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.ParticipantsListItemSetMainParticipant,
                            string.Format(LocalizedStrings.SharedStrings.ParticipantsList_SetMainParticipantPattern,
                                LocalizedStrings.SharedStrings.ParticipantsList_SetMainParticipantDefault),
                            Resource.Graphics.Menu.MainParticipant)
                        .Add(MenuItemModelId.ParticipantsListItemDelete,
                            LocalizedStrings.SharedStrings.ParticipantsList_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.ParticipantsListItemCall,
                            LocalizedStrings.SharedStrings.CustomerList_Call,
                            Resource.Graphics.Menu.PhoneReceiver)
                        .Add(MenuItemModelId.ParticipantsListItemSendSms,
                            LocalizedStrings.SharedStrings.CustomerList_SendSms,
                            Resource.Graphics.Menu.Message);

                // Like DescriptionListMenu, only the shared Sortings entry.
                case MenuId.CustomerListContextMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Seven entries: call, SMS, e-mail and show address, then three add actions. The
                // call and SMS pairs (CustomerList_Call with PhoneReceiver, CustomerList_SendSms
                // with Message) recur under their own ids in the participants, article query,
                // contact and store request menus.
                case MenuId.CustomerListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.CustomerListItemCall,
                            LocalizedStrings.SharedStrings.CustomerList_Call,
                            Resource.Graphics.Menu.PhoneReceiver)
                        .Add(MenuItemModelId.CustomerListItemSendSms,
                            LocalizedStrings.SharedStrings.CustomerList_SendSms,
                            Resource.Graphics.Menu.Message)
                        .Add(MenuItemModelId.CustomerListItemSendEmail,
                            LocalizedStrings.SharedStrings.CustomerList_SendEmail,
                            Resource.Graphics.Menu.Mail)
                        .Add(MenuItemModelId.CustomerListItemShowAddress,
                            LocalizedStrings.SharedStrings.CustomerList_ShowAddress,
                            Resource.Graphics.Menu.Earth)
                        .Add(MenuItemModelId.CustomerListItemAddOrder,
                            LocalizedStrings.SharedStrings.CustomerList_AddOrder,
                            Resource.Graphics.Menu.AddKnownOrder)
                        .Add(MenuItemModelId.CustomerListItemAddSite,
                            LocalizedStrings.SharedStrings.CustomerList_AddSite,
                            Resource.Graphics.Menu.SignalFlagBluePlus)
                        .Add(MenuItemModelId.CustomerListItemAddEquipment,
                            LocalizedStrings.SharedStrings.CustomerList_AddEquipment,
                            Resource.Graphics.Menu.CubesAdd);

                // Reuses the customer list's ShowAddress and AddOrder texts and graphics, with
                // address-list ids.
                case MenuId.AddressListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.AddressListShowAddress,
                            LocalizedStrings.SharedStrings.CustomerList_ShowAddress,
                            Resource.Graphics.Menu.Earth)
                        .Add(MenuItemModelId.AddressListAddNewOrder,
                            LocalizedStrings.SharedStrings.CustomerList_AddOrder,
                            Resource.Graphics.Menu.AddKnownOrder);

                // Twelve entries. The shared EquipmentHistory definition sits in the middle, after
                // EquipmentListNewSite. DeleteInstallation uses the plain MenuItem_Delete text,
                // next to EquipmentListDeleteOrderInstallation with MenuItem_RemoveFromOrder; both
                // use the Delete graphic.
                case MenuId.EquipmentListContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.EquipmentListSetDefaultInstallation,
                            LocalizedStrings.SharedStrings.EquipmentList_SetDefaultInstallation,
                            Resource.Graphics.Menu.Order)
                        .Add(MenuItemModelId.EquipmentListDeleteOrderInstallation,
                            LocalizedStrings.SharedStrings.MenuItem_RemoveFromOrder,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.EquipmentListNewRepairOrder,
                            LocalizedStrings.SharedStrings.EquipmentList_NewRepairOrder,
                            Resource.Graphics.Menu.WrenchAdd)
                        .Add(MenuItemModelId.EquipmentListNewInstallationOrder,
                            LocalizedStrings.SharedStrings.EquipmentList_NewInstallationOrder,
                            Resource.Graphics.Menu.HammerAdd)
                        .Add(MenuItemModelId.EquipmentListMap,
                            LocalizedStrings.SharedStrings.EquipmentList_DisplayMap,
                            Resource.Graphics.Menu.Map)
                        .Add(MenuItemModelId.EquipmentListNewEquipment,
                            LocalizedStrings.SharedStrings.EquipmentList_NewEquipment,
                            Resource.Graphics.Menu.CubesAdd)
                        .Add(MenuItemModelId.EquipmentListNewSite,
                            LocalizedStrings.SharedStrings.EquipmentList_NewSite,
                            Resource.Graphics.Menu.FlagAdd)
                        .AddFromShared(MenuItemModelId.EquipmentHistory)
                        .Add(MenuItemModelId.InstallationDetails,
                            LocalizedStrings.SharedStrings.EquipmentList_InstallationDetails,
                            Resource.Graphics.Menu.SignWeek)
                        .Add(MenuItemModelId.DeleteInstallation,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.EquipmentListNewInstallationQuote,
                            LocalizedStrings.SharedStrings.EquipmentList_NewInstallationQuote,
                            Resource.Graphics.Menu.InstallationQuote)
                        .Add(MenuItemModelId.EquipmentListNewRepairQuote,
                            LocalizedStrings.SharedStrings.EquipmentList_NewRepairQuote,
                            Resource.Graphics.Menu.RepairQuote);

                // Four history entries, each reusing a text from elsewhere (MainMenu_Orders,
                // Checklists_Pl, Report_ServiceReport, STS157_IDS_MENU_MAIN_DOC) under an
                // EquipmentHistory id.
                case MenuId.EquipmentListContextSubMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.EquipmentHistoryOrders, Resource.Graphics.Menu.Order,
                            LocalizedStrings.SharedStrings.MainMenu_Orders))
                        .Add(new MenuItemInfo(MenuItemModelId.EquipmentHistoryChecklists,
                            Resource.Graphics.Menu.Checklists,
                            LocalizedStrings.SharedStrings.Checklists_Pl))
                        .Add(new MenuItemInfo(MenuItemModelId.EquipmentHistoryServiceOrders,
                            Resource.Graphics.Menu.ServiceTasks,
                            LocalizedStrings.SharedStrings.Report_ServiceReport))
                        .Add(new MenuItemInfo(MenuItemModelId.EquipmentHistoryDocuments, Resource.Graphics.Menu.Document,
                            LocalizedStrings.SharedStrings.STS157_IDS_MENU_MAIN_DOC));

                // Article number with a Resource.Graphics.Forms graphic and serial number with the
                // Barcode graphic. This menu maps to AMenuManager.
                case MenuId.MaterialDetailsNFCScanningMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.MaterialDetailsNFCScanningMenuItemNr,
                            Resource.Graphics.Forms.SuppliersCatalogue, LocalizedStrings.SharedStrings.MaterialList_ArticleNo))
                        .Add(new MenuItemInfo(MenuItemModelId.MaterialDetailsNFCScanningMenuSerialNr,
                            Resource.Graphics.Menu.Barcode, LocalizedStrings.SharedStrings.MaterialList_SerialNo));

                // Call and SMS for an article query, using the customer list texts and graphics.
                case MenuId.ArticleQueryContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.ArticleListCall, LocalizedStrings.SharedStrings.CustomerList_Call,
                            Resource.Graphics.Menu.PhoneReceiver)
                        .Add(MenuItemModelId.ArticleListSendSms, LocalizedStrings.SharedStrings.CustomerList_SendSms,
                            Resource.Graphics.Menu.Message);

                // Call, SMS and e-mail with the same texts and graphics as the customer list
                // entries, under contact-list ids.
                case MenuId.ContactListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.ContactListItemCall, LocalizedStrings.SharedStrings.CustomerList_Call,
                            Resource.Graphics.Menu.PhoneReceiver)
                        .Add(MenuItemModelId.ContactListItemSendSms,
                            LocalizedStrings.SharedStrings.CustomerList_SendSms,
                            Resource.Graphics.Menu.Message)
                        .Add(MenuItemModelId.ContactListItemSendEmail,
                            LocalizedStrings.SharedStrings.CustomerList_SendEmail,
                            Resource.Graphics.Menu.Mail);

                // Filter settings and grouping. The grouping entry uses the shared ListOptions id
                // with MenuItem_Grouping text.
                case MenuId.InstallationListScreenMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.FilterOptions,
                            LocalizedStrings.SharedStrings.Common_FilterSettings,
                            Resource.Graphics.Menu.Filter)
                        .Add(MenuItemModelId.ListOptions, LocalizedStrings.SharedStrings.MenuItem_Grouping,
                            Resource.Graphics.Menu.Settings);

                // Copy and Delete for an absence entry, added through the three-argument form.
                case MenuId.AbsenceListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.AbsenceListItemCopy, LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.AbsenceListItemDelete, LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // Five event actions. The done and dismiss graphics come from
                // Resource.Graphics.ListItem and the edit-date graphic from
                // Resource.Graphics.Controls.
                case MenuId.EventListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.EventItemDone,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_Done,
                            Resource.Graphics.ListItem.Done)
                        .Add(MenuItemModelId.EventItemDismiss,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_Dismiss,
                            Resource.Graphics.ListItem.Dismissed)
                        .Add(MenuItemModelId.EventItemEditDate,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_EditDate,
                            Resource.Graphics.Controls.DatePicker)
                        .Add(MenuItemModelId.EventItemViewDescription,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_ViewDescription,
                            Resource.Graphics.Menu.Order)
                        .Add(MenuItemModelId.EventItemGoToOrder,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_GoToOrder,
                            Resource.Graphics.Menu.Info);

                // A single grouping entry built with the constructor form. TravelLogContextMenu
                // below is built identically, but it maps to TravelLogMenuManager while this one
                // maps to AMenuManager.
                case MenuId.EventListMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.ListOptions,
                            Resource.Graphics.Menu.Settings,
                            LocalizedStrings.SharedStrings.MenuItem_Grouping));

                // Delete, take and get picture. The get entry pairs the GetDocument graphic with
                // the EquipmentEditor_GetPicture text.
                case MenuId.InstallationDetailsPictureContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.InstallationDetailsDeletePicture,
                            Resource.Graphics.Menu.Delete, LocalizedStrings.SharedStrings.MenuItem_Delete))
                        .Add(new MenuItemInfo(MenuItemModelId.InstallationDetailsTakePicture,
                            Resource.Graphics.Menu.Camera, LocalizedStrings.SharedStrings.MenuItem_TakePicture))
                        .Add(new MenuItemInfo(MenuItemModelId.InstallationDetailsGetPicture,
                            Resource.Graphics.Menu.GetDocument, LocalizedStrings.SharedStrings.EquipmentEditor_GetPicture));

                // Only the shared Sortings entry.
                case MenuId.PurchaseOrderListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Eight purchase order actions. The two menus below each reuse two of these ids
                // with the same texts and graphics: send and check supplier status, then copy and
                // delete. Those id values therefore reach three different manager types.
                case MenuId.PurchaseOrderListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.PurchaseOrderListItemSend,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Send,
                            Resource.Graphics.Menu.PaperJet)
                        .Add(MenuItemModelId.PurchaseOrderListItemAddMaterial,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_AddMaterial,
                            Resource.Graphics.Menu.MaterialAdd)
                        .Add(MenuItemModelId.PurchaseOrderListItemEdit,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Edit,
                            Resource.Graphics.Menu.EditPencilYellow)
                        .Add(MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_CheckSupplierStatus,
                            Resource.Graphics.Menu.CheckSupplierStatus)
                        .Add(MenuItemModelId.PurchaseOrderListItemCopy,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.PurchaseOrderListItemDelete,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.PurchaseOrderListItemAccept,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Accept,
                            Resource.Graphics.Menu.Check)
                        .Add(MenuItemModelId.PurchaseOrderListItemInfo,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Info,
                            Resource.Graphics.Menu.Info);

                // Send and check supplier status, mapped to PurchaseOrderListItemListMenuManager.
                case MenuId.PurchaseOrderListItemListMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.PurchaseOrderListItemSend,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Send,
                            Resource.Graphics.Menu.PaperJet)
                        .Add(MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_CheckSupplierStatus,
                            Resource.Graphics.Menu.CheckSupplierStatus);

                // Copy and delete, mapped to the plain AMenuManager.
                case MenuId.PurchaseOrderListItemListContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.PurchaseOrderListItemCopy,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.PurchaseOrderListItemDelete,
                            LocalizedStrings.SharedStrings.PurchaseOrderListItem_ContextMenu_Delete,
                            Resource.Graphics.Menu.Delete);

                // A purchase entry with the PurchaseOrderAddWhite graphic, then Sortings.
                case MenuId.StoreManagementMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.StoreManagementPurchase,
                            Resource.Graphics.Menu.PurchaseOrderAddWhite,
                            LocalizedStrings.SharedStrings.StoreItemList_MenuPurchase))
                        .AddFromShared(MenuItemModelId.Sortings);

                // Four store item actions built in place: add, return, discard and request. The
                // return entry uses the MaterialReplace graphic.
                case MenuId.StoreManagementItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.StoreManagementAddItem, Resource.Graphics.Menu.MaterialAdd,
                            LocalizedStrings.SharedStrings.StoreItemList_MenuAdd))
                        .Add(new MenuItemInfo(MenuItemModelId.StoreManagementReturnItem,
                            Resource.Graphics.Menu.MaterialReplace,
                            LocalizedStrings.SharedStrings.StoreItemList_MenuReturn))
                        .Add(new MenuItemInfo(MenuItemModelId.StoreManagementDiscardItem,
                            Resource.Graphics.Menu.RemoveArticle,
                            LocalizedStrings.SharedStrings.StoreItemList_MenuDiscard))
                        .Add(new MenuItemInfo(MenuItemModelId.StoreManagementRequestItem,
                            Resource.Graphics.Menu.ItemRequest,
                            LocalizedStrings.SharedStrings.StoreItemList_MenuRequest));

                // A single add entry under its own StocktakingAdd id with Stocktaking_Add text. It
                // does not use the shared CommonAdd definition, although the graphic is the same.
                case MenuId.StockTaking:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.StocktakingAdd,
                                Resource.Graphics.Menu.Add,
                                LocalizedStrings.SharedStrings.Stocktaking_Add));

                // Call and SMS with the customer list texts and graphics, under store-request ids.
                case MenuId.StoreRequestListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.StoreItemRequestResultCall,
                            LocalizedStrings.SharedStrings.CustomerList_Call,
                            Resource.Graphics.Menu.PhoneReceiver)
                        .Add(MenuItemModelId.StoreItemRequestResultSendSms,
                            LocalizedStrings.SharedStrings.CustomerList_SendSms,
                            Resource.Graphics.Menu.Message);

                // Same grouping entry as EventListMenu.
                case MenuId.TravelLogContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.ListOptions, Resource.Graphics.Menu.Settings,
                            LocalizedStrings.SharedStrings.MenuItem_Grouping));

                // Copy, insert-after and delete for a circuit list row. The insert-after entry
                // uses the Add graphic.
                case MenuId.DocumentCircuitsListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.DocumentCircuitsListItemCopy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.DocumentCircuitsInsertAfter,
                            LocalizedStrings.SharedStrings.CircuitList_InsertAfter,
                            Resource.Graphics.Menu.Add)
                        .Add(MenuItemModelId.DocumentCircuitsListItemDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // A customer-position map entry followed by Sortings.
                case MenuId.QuoteListContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_QuoteListCustomerPosition, Resource.Graphics.Menu.Map,
                            LocalizedStrings.SharedStrings.QuoteList_ViewMap))
                        .AddFromShared(MenuItemModelId.Sortings);

                // Five quote actions. The accept and reject texts with the Accept and Decline
                // graphics recur in QuoteContextMenu under QuoteContext ids.
                case MenuId.QuoteListItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_QuoteCustomerLocation,
                            Resource.Graphics.Menu.Map, LocalizedStrings.SharedStrings.MenuItem_OrderOnMap))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_Print, Resource.Graphics.Menu.Printer,
                            LocalizedStrings.SharedStrings.Common_Report))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_Accept, Resource.Graphics.Menu.Accept,
                            LocalizedStrings.SharedStrings.QuoteList_Accept))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_Reject, Resource.Graphics.Menu.Decline,
                            LocalizedStrings.SharedStrings.QuoteList_Reject))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteList_Delete, Resource.Graphics.Menu.Delete,
                            LocalizedStrings.SharedStrings.QuoteList_Delete));

                // The quote screen menu: one local quote entry, eight shared OrderMenu entries,
                // two contract entries that both use the Contract graphic, and the shared General
                // entry last. The three local entries leave HasIndicators unset.
                // QuoteMenuContractAndServiceLevel uses the same Contract_And_Service_Level text
                // as OrderMenuContract.
                case MenuId.QuoteMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteMenuQuote, Resource.Graphics.Menu.Quote,
                            LocalizedStrings.SharedStrings.Quote_Si))
                        .AddFromShared(MenuItemModelId.OrderMenuHoursAndCosts)
                        .AddFromShared(MenuItemModelId.OrderMenuMaterial)
                        .AddFromShared(MenuItemModelId.OrderMenuDescriptions)
                        .AddFromShared(MenuItemModelId.OrderMenuDocuments)
                        .AddFromShared(MenuItemModelId.OrderMenuCustomer)
                        .AddFromShared(MenuItemModelId.OrderMenuWorkLocation)
                        .AddFromShared(MenuItemModelId.OrderMenuEquipment)
                        .AddFromShared(MenuItemModelId.OrderMenuDefectDescription)
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteMenuContract, Resource.Graphics.Menu.Contract,
                            LocalizedStrings.SharedStrings.Contract))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteMenuContractAndServiceLevel,
                            Resource.Graphics.Menu.Contract,
                            LocalizedStrings.SharedStrings.Contract_And_Service_Level))
                            .AddFromShared(MenuItemModelId.OrderMenuGeneral);

                // Take picture, accept, reject and report for the open quote.
                case MenuId.QuoteContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteContextTakePicture, Resource.Graphics.Menu.Camera,
                            LocalizedStrings.SharedStrings.MenuItem_TakePicture))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteContextAccept, Resource.Graphics.Menu.Accept,
                            LocalizedStrings.SharedStrings.QuoteList_Accept))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteContextReject, Resource.Graphics.Menu.Decline,
                            LocalizedStrings.SharedStrings.QuoteList_Reject))
                        .Add(new MenuItemInfo(MenuItemModelId.QuoteContextReport, Resource.Graphics.Menu.Printer,
                            LocalizedStrings.SharedStrings.Common_Report));

                // Only the shared Sortings entry.
                case MenuId.QuoteHoursAndCostsListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Copy and Delete under quote hours-and-costs ids.
                case MenuId.QuoteHoursAndCostsListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.QuoteHoursAndCostsListItemCopy, LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.QuoteHoursAndCostsListItemDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // Only the shared Sortings entry.
                case MenuId.QuoteMaterialsListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Copy and Delete under quote materials ids.
                case MenuId.QuoteMaterialsListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.QuoteMaterialsListItemCopy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy, Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.QuoteMaterialsListItemDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // A single share entry, built with the constructor form.
                case MenuId.ReportMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.CommonShare, Resource.Graphics.Menu.Share,
                            LocalizedStrings.SharedStrings.Common_Share));

                // Eight entries mixing both Add forms: the first three use MenuItemInfo and the
                // rest the three-argument form. MyTasksListItemViewInCalendar takes its graphic
                // from Resource.Graphics.Controls.
                case MenuId.MyTasksListItemContextMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.MyTasksListItemContextTimers, Resource.Graphics.Menu.Timer,
                            LocalizedStrings.SharedStrings.MenuItem_Timers))
                        .Add(new MenuItemInfo(MenuItemModelId.MyTasksListItemContextMap, Resource.Graphics.Menu.Map,
                            LocalizedStrings.SharedStrings.MenuItem_OrderOnMap))
                        .Add(new MenuItemInfo(MenuItemModelId.MyTasksListItemContextHoursAndCostAdd,
                            Resource.Graphics.Menu.HoursAndCosts,
                            LocalizedStrings.SharedStrings.Common_AddHours))
                        .Add(MenuItemModelId.MyTasksListItemContextEdit,
                            LocalizedStrings.SharedStrings.Common_Edit,
                            Resource.Graphics.Menu.EditPencilYellow)
                        .Add(MenuItemModelId.MyTasksListItemContextView,
                            LocalizedStrings.SharedStrings.Common_View,
                            Resource.Graphics.Menu.Info)
                        .Add(MenuItemModelId.MyTasksListItemContextDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete)
                        .Add(MenuItemModelId.MyTasksListItemContextGoToOrder,
                            LocalizedStrings.SharedStrings.EventsListItem_ContextMenu_GoToOrder,
                            Resource.Graphics.Menu.Order)
                        .Add(MenuItemModelId.MyTasksListItemViewInCalendar,
                            LocalizedStrings.SharedStrings.MyTaskListViewInCalendar,
                            Resource.Graphics.Controls.ScheduleDay);

                // Map, filter, four scheduler view modes (day, week, month, timeline), scheduler
                // options and finally Sortings. All four view-mode entries are always added; none
                // is chosen here.
                case MenuId.MyTasksListMenu:
                    return new MenuModel()
                        .Add(new MenuItemInfo(MenuItemModelId.MyTasksListMap, Resource.Graphics.Menu.Map,
                            LocalizedStrings.SharedStrings.MenuItem_ShowAllOrdersOnTheMap))
                        .Add(MenuItemModelId.MyTasksListFilterSettings,
                            LocalizedStrings.SharedStrings.Common_FilterSettings,
                            Resource.Graphics.Menu.Filter)
                        .Add(MenuItemModelId.MyTaskListDayView,
                            LocalizedStrings.SharedStrings.ScheduleDayViewMode,
                            Resource.Graphics.Controls.ScheduleDay)
                        .Add(MenuItemModelId.MyTaskListWeekView,
                            LocalizedStrings.SharedStrings.ScheduleWeekViewMode,
                            Resource.Graphics.Controls.ScheduleWeek)
                        .Add(MenuItemModelId.MyTaskListMonthView,
                            LocalizedStrings.SharedStrings.ScheduleMonthViewMode,
                            Resource.Graphics.Controls.ScheduleMonth)
                        .Add(MenuItemModelId.MyTaskListTimelineView,
                            LocalizedStrings.SharedStrings.ScheduleTimelineViewMode,
                            Resource.Graphics.Controls.ScheduleTimeline)
                        .Add(MenuItemModelId.MyTaskListSchedulerOptions,
                            LocalizedStrings.SharedStrings.ScheduleOptions,
                            Resource.Graphics.Menu.Settings)
                        .AddFromShared(MenuItemModelId.Sortings);

                // Only the shared Sortings entry.
                case MenuId.QuickListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Edit, copy and delete for a whole quick list. QuickListItemContextMenu below has
                // only copy and delete for a single entry.
                case MenuId.QuickListContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.QuickListEdit,
                            LocalizedStrings.SharedStrings.Common_Edit,
                            Resource.Graphics.Menu.EditPencilYellow)
                        .Add(MenuItemModelId.QuickListCopy, 
                            LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.QuickListDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // Copy and delete for a quick list entry.
                case MenuId.QuickListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.QuickListItemCopy,
                            LocalizedStrings.SharedStrings.MenuItem_Copy,
                            Resource.Graphics.Menu.Copy)
                        .Add(MenuItemModelId.QuickListItemDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                            Resource.Graphics.Menu.Delete);

                // Only the shared Sortings entry.
                case MenuId.DeliveryNoteListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Only the shared Sortings entry.
                case MenuId.DeliveryNoteSuppliersListMenu:
                    return new MenuModel()
                        .AddFromShared(MenuItemModelId.Sortings);

                // Edit and delete for a single equipment comment, both added through the
                // three-argument form.
                case MenuId.EquipmentCommentListItemContextMenu:
                    return new MenuModel()
                        .Add(MenuItemModelId.EquipmentCommentListItemContextMenuEdit,
                            LocalizedStrings.SharedStrings.Common_Edit,
                                Resource.Graphics.Menu.EditPencilYellow)
                        .Add(MenuItemModelId.EquipmentCommentListItemContextMenuDelete,
                            LocalizedStrings.SharedStrings.MenuItem_Delete,
                                Resource.Graphics.Menu.Delete);

                // Any MenuId without a case ends up here, and the interpolated message names the
                // id. GetMenu lets the exception escape without caching anything.
                default:
                    throw new NotImplementedException($"No Menu Model for {id}.");
            }
        }

        /// <summary>
        /// Maps a MenuId to the manager type that goes with its menu and returns a Type object, not
        /// an instance. Every MenuId handled in InitializeMenuModel has a case here too. Adding a
        /// menu means adding a case to both switches; otherwise one of them throws
        /// NotImplementedException.
        /// </summary>
        public static Type GetMenuManagerType(MenuId menuId)
        {
            switch (menuId)
            {
                case MenuId.MainMenu:
                    return typeof(MainMenuManager);

                case MenuId.OrderMenuScreenContent:
                    return typeof(OrderMenuScreenManager);

                case MenuId.DocumentListMenu:
                    return typeof(DocumentListMenuManager);

                case MenuId.DocumentListItemContextMenu:
                    return typeof(DocumentListItemContextMenuManager);

                case MenuId.OrderMenuScreenMenu:
                    return typeof(OrderMenuManager);

                // These ids fall through to the general AMenuManager instead of a dedicated type.
                // They include the Sortings-only list menus, several copy-and-delete context menus
                // and single-purpose menus such as SignatureMenu, ReportMenu and
                // MaterialDetailsNFCScanningMenu.
                case MenuId.DescriptionListMenu:
                case MenuId.SignatureMenu:
                case MenuId.UnsignedItemsMenu:
                case MenuId.CustomerListContextMenu:
                case MenuId.InstallationListScreenMenu:
                case MenuId.AbsenceListItemContextMenu:
                case MenuId.EventListMenu:
                case MenuId.PurchaseOrderListMenu:
                case MenuId.PurchaseOrderListItemListContextMenu:
                case MenuId.DocumentCircuitsListItemContextMenu:
                case MenuId.StockTaking:
                case MenuId.QuoteHoursAndCostsListMenu:
                case MenuId.QuoteHoursAndCostsListItemContextMenu:
                case MenuId.QuoteMaterialsListMenu:
                case MenuId.QuoteMaterialsListItemContextMenu:
                case MenuId.ReportMenu:
                case MenuId.QuickListMenu:
                case MenuId.QuickListContextMenu:
                case MenuId.QuickListItemContextMenu:
                case MenuId.DeliveryNoteListMenu:
                case MenuId.DeliveryNoteSuppliersListMenu:
                case MenuId.MaterialDetailsNFCScanningMenu:
                    return typeof(AMenuManager);

                case MenuId.TimerMenu:
                    return typeof(TimerMenuManager);

                case MenuId.DescriptionListItemContextMenu:
                    return typeof(DescriptionListItemContextMenuManager);

                case MenuId.HoursAndCostListItemContextMenu:
                    return typeof(HoursAndCostListItemContextMenuManager);

                case MenuId.HoursAndCostListMenu:
                    return typeof(HoursAndCostListMenuManager);

                case MenuId.MaterialListMenu:
                    return typeof(MaterialListMenuManager);

                case MenuId.MaterialListItemContextMenu:
                    return typeof(MaterialListItemContextMenuManager);

                case MenuId.MaterialSearchMenu:
                    return typeof(MaterialSearchMenuManager);

                case MenuId.MaterialSearchListItemContextMenu:
                    return typeof(MaterialSearchListItemContextMenuManager);

                case MenuId.ChecklistListMenu:
                    return typeof(ChecklistListMenuManager);

                case MenuId.ChecklistListItemContextMenu:
                    return typeof(ChecklistListItemContextMenuManager);

                case MenuId.CommonItemContentMenu:
                    return typeof(ChecklistContentMenuManager);

                case MenuId.OrderListItemContextMenu:
                    return typeof(OrderListItemContextMenuManager);

                case MenuId.GroupingsListsItemContextMenu:
                    return typeof(GroupingsListsItemContextMenuManager);

                case MenuId.MapContextMenu:
                    return typeof(MapMenuManager);

                case MenuId.ParticipantsListItemContextMenu:
                    return typeof(ParticipantsListItemMenuManager);

                case MenuId.CustomerListItemContextMenu:
                    return typeof(CustomerListItemMenuManager);

                case MenuId.EquipmentListContextMenu:
                    return typeof(EquipmentListItemMenuManager);

                case MenuId.ContactListItemContextMenu:
                    return typeof(ContactListItemMenuManager);

                case MenuId.AddressListItemContextMenu:
                    return typeof(AddressListItemContextMenuManager);

                case MenuId.ArticleQueryContextMenu:
                    return typeof(ArticleQueryContextMenuManager);

                case MenuId.EventListItemContextMenu:
                    // The type is written with the Parameters qualifier, so it resolves explicitly
                    // from NorbeVio.Bll.Menu.Parameters even though that namespace is already
                    // imported.
                    return typeof(Parameters.EventListItemMenuManager);

                case MenuId.InstallationDetailsPictureContextMenu:
                    return typeof(InstallationDetailsPictureContextMenuManager);

                case MenuId.PurchaseOrderListItemContextMenu:
                    return typeof(PurchaseOrderListItemContextMenuManager);

                case MenuId.PurchaseOrderListItemListMenu:
                    return typeof(PurchaseOrderListItemListMenuManager);

                case MenuId.OrderListMenu:
                    return typeof(OrderListMenuManager);

                case MenuId.StoreManagementMenu:
                    return typeof(StoreManagementMenuManager);

                case MenuId.StoreRequestListItemContextMenu:
                    return typeof(StoreRequestListItemContextMenuManager);

                case MenuId.TravelLogContextMenu:
                    return typeof(TravelLogMenuManager);

                case MenuId.QuoteListContextMenu:
                    return typeof(QuoteListContextMenuManager);

                case MenuId.QuoteListItemContextMenu:
                    return typeof(QuoteListItemContextMenuManager);

                case MenuId.QuoteMenu:
                    return typeof(QuoteMenuManager);

                case MenuId.MyTasksListItemContextMenu:
                    return typeof(MyTaskListItemMenuManager);

                case MenuId.MyTasksListMenu:
                    return typeof(MyTaskMenuManager);

                case MenuId.QuoteContextMenu:
                    return typeof(QuoteContextMenuManager);

                case MenuId.StoreManagementItemContextMenu:
                    return typeof(StoreManagementItemContextMenuManager);

                case MenuId.EquipmentCommentListItemContextMenu:
                    return typeof(EquipmentCommentListItemContextMenuManager);

                case MenuId.EquipmentListContextSubMenu:
                    return typeof(EquipmentListContextSubMenuManager);

                default:
                    // Unlike SharedMenuItemsFactory, which answers unknown ids with null, both
                    // MenuId switches throw for an unknown id.
                    throw new NotImplementedException($"No MenuManager for {menuId}.");
            }
        }

        /// <summary>
        /// Empties both caches so the next GetMenu and GetSharedItem calls rebuild their models and
        /// definitions and read the LocalizedStrings values again, including formatted texts such
        /// as the participants pattern. Models and items already handed out are not touched.
        /// Callers holding those references keep the texts they were built with until they call
        /// GetMenu again.
        /// </summary>
        public static void ChangeLanguage()
        {
            // Also drops any models that AddMenu stored under a header, so afterwards every id is
            // rebuilt through InitializeMenuModel.
            _menus.Clear();
            _sharedMenuItems.Clear();
        }

        /// <summary>
        /// Creates a menu with a fixed header text and stores it under id by forwarding to the
        /// MenuHeaderInfo overload.
        /// </summary>
        private static MenuModel AddMenu(MenuId id, string header)
        {
            return AddMenu(id, new MenuHeaderInfo(header));
        }

        /// <summary>
        /// Same as the string overload, but hands MenuHeaderInfo a GetStringDelegate instead of a
        /// string.
        /// </summary>
        private static MenuModel AddMenu(MenuId id, GetStringDelegate header)
        {
            return AddMenu(id, new MenuHeaderInfo(header));
        }

        /// <summary>
        /// Builds a MenuModel with the given header and stores it through the indexer. The indexer
        /// replaces any model already cached for id, whereas GetMenu's TryAdd keeps an existing
        /// one. Menus from InitializeMenuModel use the parameterless MenuModel constructor and so
        /// receive no header info.
        /// </summary>
        private static MenuModel AddMenu(MenuId id, MenuHeaderInfo headerInfo)
        {
            MenuModel menu = new MenuModel(headerInfo);
            // The indexer write is what lets a later GetMenu(id) return this headed model rather
            // than building one through InitializeMenuModel.
            _menus[id] = menu;
            return menu;
        }
    }
}
