/*
 * Exposes icon paths for menus, list views, action bars, map selectors and other buttons as static
 * properties, grouped by the comment above each block. Each getter calls PathResolver.GetSvgPath
 * with a fixed name on every read. The exceptions are AddWord and AddExcel, which read ListItem's
 * Word and Excel document icons, and ChecklistDocuments, which reads AddFromGallery in this class.
 * Many properties come in pairs where the White name is backed by a resource name ending in
 * _white, though not in every case. ListItem reads several properties defined here, so the two
 * classes depend on each other's members.
 */
namespace NorbeVio.Resource.Graphics
{
    //Menu
    public class Menu
    {
        //Mainmenu
        public static string Refresh { get => PathResolver.GetSvgPath("refresh"); }
        public static string Gps { get => PathResolver.GetSvgPath("satellite_blue"); }
        /// <summary>
        /// ambulance matches ListItem.ListItemOrderStatusIsRush.
        /// </summary>
        public static string RushOrder { get => PathResolver.GetSvgPath("ambulance"); }
        public static string MyTasks { get => PathResolver.GetSvgPath("calendar_red"); }
        /// <summary>
        /// clock is also the name behind ListItem.ListItemHCTimeInfo.
        /// </summary>
        public static string HoursAndCosts { get => PathResolver.GetSvgPath("clock"); }
        public static string Material { get => PathResolver.GetSvgPath("box_open"); }
        public static string Document { get => PathResolver.GetSvgPath("document_text"); }
        /// <summary>
        /// Order and OrderWhite differ only by the _white suffix, and the same holds for Customers,
        /// AddFromQuicklist, PurchaseOrder and Info.
        /// </summary>
        public static string Order { get => PathResolver.GetSvgPath("clipboard"); }
        public static string OrderWhite { get => PathResolver.GetSvgPath("clipboard_white"); }
        public static string Quote { get => PathResolver.GetSvgPath("calculator"); }
        public static string Customers { get => PathResolver.GetSvgPath("businesspeople"); }
        public static string CustomersWhite { get => PathResolver.GetSvgPath("businesspeople_white"); }
        /// <summary>
        /// cubes_colors also backs ListItem.ListItemEquipmentSmall. EquipmentWhite does not add a
        /// suffix but swaps in cubes_white, which CubesWhite further down repeats.
        /// </summary>
        public static string Equipment { get => PathResolver.GetSvgPath("cubes_colors"); }
        public static string EquipmentWhite { get => PathResolver.GetSvgPath("cubes_white"); }
        /// <summary>
        /// Events shares scroll_warning with ListItem.Pending.
        /// </summary>
        public static string Events { get => PathResolver.GetSvgPath("scroll_warning"); }
        public static string Add { get => PathResolver.GetSvgPath("plus"); }
        public static string AddFromQuicklist { get => PathResolver.GetSvgPath("flash"); }
        public static string AddFromQuicklistWhite { get => PathResolver.GetSvgPath("flash_white"); }
        public static string ParticipantsAdd { get => PathResolver.GetSvgPath("workers_plus"); }
        /// <summary>
        /// SignWeek and Signature further down both resolve to signature, as does
        /// ListItem.ListItemHCSigned.
        /// </summary>
        public static string SignWeek { get => PathResolver.GetSvgPath("signature"); }
        public static string HoursSummary { get => PathResolver.GetSvgPath("form_clock"); }
        public static string EditQuicklist { get => PathResolver.GetSvgPath("flash_pen"); }
        public static string Stocktaking { get => PathResolver.GetSvgPath("box_closed_question"); }
        public static string FindArticle { get => PathResolver.GetSvgPath("box_closed_magnifying_glass"); }
        /// <summary>
        /// shopping_cart_full is also ListItem.PurchaseOrderListStatusNotSent.
        /// </summary>
        public static string PurchaseOrder { get => PathResolver.GetSvgPath("shopping_cart_full"); }
        public static string PurchaseOrderWhite { get => PathResolver.GetSvgPath("shopping_cart_full_white"); }
        public static string Receipts { get => PathResolver.GetSvgPath("box_closed_check"); }
        public static string DeliveryNote { get => PathResolver.GetSvgPath("shopping_cart_receipt"); }
        /// <summary>
        /// van is shared with ListItem.Store and ListItem.PurchaseOrderListItemStore.
        /// </summary>
        public static string Store { get => PathResolver.GetSvgPath("van"); }
        public static string Info { get => PathResolver.GetSvgPath("information"); }
        public static string InfoWhite { get => PathResolver.GetSvgPath("information_white"); }
        public static string TakePicture { get => PathResolver.GetSvgPath("compact_camera"); }
        public static string CreateSketch { get => PathResolver.GetSvgPath("brush"); }
        /// <summary>
        /// ListItem.ListItemDocumentPicture reads this property, and AddFromGallery resolves to the
        /// same photo_landscape name.
        /// </summary>
        public static string Picture { get => PathResolver.GetSvgPath("photo_landscape"); }
        /// <summary>
        /// ListItem.ListItemDocumentOther reads this property, so it has to stay a direct
        /// GetSvgPath call to keep that chain from looping.
        /// </summary>
        public static string OtherDocument { get => PathResolver.GetSvgPath("document_empty"); }
        /// <summary>
        /// ListItem.ListItemDocumentCircuitList reads this property; CircuitListFromServer and
        /// ImportCircuitList both use form_list_home.
        /// </summary>
        public static string CircuitList { get => PathResolver.GetSvgPath("form_list"); }
        public static string CircuitListFromServer { get => PathResolver.GetSvgPath("form_list_home"); }
        /// <summary>
        /// ListItem.ListItemDocumentMasterLink reads this property.
        /// </summary>
        public static string MasterlinkEurolink { get => PathResolver.GetSvgPath("document_gauge"); }
        public static string DepartmentDocuments { get => PathResolver.GetSvgPath("folder_home"); }
        /// <summary>
        /// About and LogoWithText pass mixed-case names, which go into the path exactly as written,
        /// unlike the lower-case names elsewhere.
        /// </summary>
        public static string About { get => PathResolver.GetSvgPath("Handyman_Logo_small"); }
        public static string LogoWithText { get => PathResolver.GetSvgPath("Handyman_Logo_white"); }
        public static string BasicData { get => PathResolver.GetSvgPath("data_table"); }
        /// <summary>
        /// Each timer (break, travel, work) has a start icon, a warning icon whose name is the
        /// start name plus _yellow (for example, cup_media_play_yellow), and a stop icon. The stop
        /// names vary: TravelTimerStop is van_stop.
        /// </summary>
        public static string BreakTimerStart { get => PathResolver.GetSvgPath("cup_media_play"); }
        public static string BreakTimerStartWarning { get => PathResolver.GetSvgPath("cup_media_play_yellow"); }
        public static string BreakTimerStop { get => PathResolver.GetSvgPath("cup_media_stop"); }
        public static string Connections { get => PathResolver.GetSvgPath("nav_refresh_green_red"); }
        public static string Mail { get => PathResolver.GetSvgPath("mail"); }
        public static string MenuSettings { get => PathResolver.GetSvgPath("table_selection_row_simple"); }
        public static string Notifications { get => PathResolver.GetSvgPath("bell"); }
        public static string Settings { get => PathResolver.GetSvgPath("gearwheel"); }
        public static string Timer { get => PathResolver.GetSvgPath("stopwatch"); }
        public static string Toolbox { get => PathResolver.GetSvgPath("toolbox"); }
        public static string TravelTimerStart { get => PathResolver.GetSvgPath("van_media_play"); }
        public static string TravelTimerStartWarning { get => PathResolver.GetSvgPath("van_media_play_yellow"); }
        public static string TravelTimerStop { get => PathResolver.GetSvgPath("van_stop"); }
        public static string WorkTimerStart { get => PathResolver.GetSvgPath("stopwatch_media_play"); }
        public static string WorkTimerStartWarning { get => PathResolver.GetSvgPath("stopwatch_media_play_yellow"); }
        public static string WorkTimerStop { get => PathResolver.GetSvgPath("stopwatch_media_stop"); }
        public static string TimersReport { get => PathResolver.GetSvgPath("form_stopwatch_elapsed"); }
        //ListView
        public static string Checklists { get => PathResolver.GetSvgPath("checkbox_old"); }
        public static string Contacts { get => PathResolver.GetSvgPath("id_card"); }
        public static string Contract { get => PathResolver.GetSvgPath("contract"); }
        public static string DefectDescription { get => PathResolver.GetSvgPath("user_message"); }
        /// <summary>
        /// note_pinned_filled also backs ListItem.ListItemMessagesSmall.
        /// </summary>
        public static string Messages { get => PathResolver.GetSvgPath("note_pinned_filled"); }
        public static string ServiceTasks { get => PathResolver.GetSvgPath("clipboard_checks"); }
        ////Buttons
        //Actionbar
        public static string AddKnownOrder { get => PathResolver.GetSvgPath("clipboard_plus"); }
        /// <summary>
        /// AddWhite resolves to add rather than to a _white name, so it is a different icon from
        /// Add, which uses plus.
        /// </summary>
        public static string AddWhite { get => PathResolver.GetSvgPath("add"); }
        public static string Barcode { get => PathResolver.GetSvgPath("barcode"); }
        public static string Camera { get => PathResolver.GetSvgPath("camera"); }
        /// <summary>
        /// PurchaseOrderAddWhite and PurchaseOrderAdd both resolve to shopping_cart_plus, so they
        /// yield equal strings.
        /// </summary>
        public static string PurchaseOrderAddWhite { get => PathResolver.GetSvgPath("shopping_cart_plus"); }
        public static string Copy { get => PathResolver.GetSvgPath("copy"); }
        public static string CopyWhite { get => PathResolver.GetSvgPath("copy_white"); }
        /// <summary>
        /// delete is shared with SettingsIcons.DeleteSmall.
        /// </summary>
        public static string Delete { get => PathResolver.GetSvgPath("delete"); }
        /// <summary>
        /// Finished uses check_green, like ListItem.Done and
        /// ListItem.ListItemOrderStatusIsFinished.
        /// </summary>
        public static string Finished { get => PathResolver.GetSvgPath("check_green"); }
        public static string FolderInto { get => PathResolver.GetSvgPath("folder_into"); }
        public static string FolderOut { get => PathResolver.GetSvgPath("folder_out"); }
        public static string ChangeToFreeOrder { get => PathResolver.GetSvgPath("clipboard_question"); }
        /// <summary>
        /// ActivateFreeOrder resolves to the same clipboard name as Order, while ChangeToFreeOrder
        /// uses clipboard_question.
        /// </summary>
        public static string ActivateFreeOrder { get => PathResolver.GetSvgPath("clipboard"); }
        public static string Map { get => PathResolver.GetSvgPath("earth_alt"); }
        public static string PhoneCall { get => PathResolver.GetSvgPath("user_telephone"); }
        public static string Printer { get => PathResolver.GetSvgPath("printer_gray"); }
        public static string PurchaseOrderAdd { get => PathResolver.GetSvgPath("shopping_cart_plus"); }
        public static string QuoteAdd { get => PathResolver.GetSvgPath("calculator_plus"); }
        public static string Reject { get => PathResolver.GetSvgPath("hand_thumb_down"); }
        public static string Signature { get => PathResolver.GetSvgPath("signature"); }
        /// <summary>
        /// The sort arrows use arrow_up and arrow_down; arrow_down is also
        /// ListItem.ListItemPriorityLowSmall.
        /// </summary>
        public static string SortAscending { get => PathResolver.GetSvgPath("arrow_up"); }
        public static string SortDescending { get => PathResolver.GetSvgPath("arrow_down"); }
        /// <summary>
        /// GroupRight and ArrowDown use hyphenated names, arrow-up-drop-circle and
        /// arrow-down-drop-circle, which go into the path verbatim.
        /// </summary>
        public static string GroupRight { get => PathResolver.GetSvgPath("arrow-up-drop-circle"); }
        public static string ArrowDown { get => PathResolver.GetSvgPath("arrow-down-drop-circle"); }
        public static string Sum { get => PathResolver.GetSvgPath("symbol_sum"); }
        //MaterialOptions
        public static string MaterialReplace { get => PathResolver.GetSvgPath("box_replace"); }
        public static string MaterialRemove { get => PathResolver.GetSvgPath("box_delete"); }
        public static string MaterialAdd { get => PathResolver.GetSvgPath("box_plus"); }
        public static string ItemRequest { get => PathResolver.GetSvgPath("box_open_questionmark"); }
        public static string CopyToOrder { get => PathResolver.GetSvgPath("clipboard_copy"); }
        public static string MaterialInfo { get => PathResolver.GetSvgPath("box_info"); }
        public static string AddToFavorites { get => PathResolver.GetSvgPath("star_plus"); }
        public static string RemoveFromFavorites { get => PathResolver.GetSvgPath("star_delete"); }
        public static string MaterialChangeAmount { get => PathResolver.GetSvgPath("plus-minus"); }
        //CustomerAndAdressOptions
        public static string AddFromGallery { get => PathResolver.GetSvgPath("photo_landscape"); }
        public static string ImportCircuitList { get => PathResolver.GetSvgPath("form_list_home"); }
        //ApplicationSettings
        public static string AddWord { get => ListItem.ListItemDocumentWord; }
        /// <summary>
        /// Same pattern for Excel, through ListItem.ListItemDocumentExcel (document_excel).
        /// </summary>
        public static string AddExcel { get => ListItem.ListItemDocumentExcel; }
        public static string GetDocument { get => PathResolver.GetSvgPath("document_refresh"); }
        public static string RemoveDocument { get => PathResolver.GetSvgPath("document_text_delete"); }
        //OrderActions
        public static string PrintDocument { get => PathResolver.GetSvgPath("printer"); }
        public static string DeclarationOfConformity { get => PathResolver.GetSvgPath("document_text_seal"); }
        public static string DeclarationOfConformityWhite { get => PathResolver.GetSvgPath("document_text_seal_white"); }
        public static string ChecklistDocuments { get => AddFromGallery; }
        //Button Pink Navigate Edit
        public static string Navigate { get => PathResolver.GetSvgPath("routes"); }
        public static string NavigateWhite { get => PathResolver.GetSvgPath("routes_white"); }
        //MapTypeSelector
        public static string DefaultMap { get => PathResolver.GetSvgPath("map"); }
        public static string DefaultMapWhite { get => PathResolver.GetSvgPath("map_white"); }
        public static string SatelliteMap { get => PathResolver.GetSvgPath("satellite"); }
        public static string TerrainMap { get => PathResolver.GetSvgPath("terrain"); }
        public static string StreetView { get => PathResolver.GetSvgPath("streetview"); }
        public static string StreetViewWhite { get => PathResolver.GetSvgPath("streetview_white"); }

        //SelectParticipantsPage
        public static string MainParticipant { get => PathResolver.GetSvgPath("worker_red"); }
        //outother
        public static string SignalFlagBluePlus { get => PathResolver.GetSvgPath("signal_flag_blue_plus"); }
        public static string Earth { get => PathResolver.GetSvgPath("earth"); }
        public static string EarthWhite { get => PathResolver.GetSvgPath("earth_white"); }
        public static string PhoneReceiver { get => PathResolver.GetSvgPath("phone_receiver"); }
        public static string Message { get => PathResolver.GetSvgPath("message"); }
        public static string WrenchAdd { get => PathResolver.GetSvgPath("wrench_plus"); }
        public static string HammerAdd { get => PathResolver.GetSvgPath("hammer_sledge_plus"); }
        public static string FlagAdd { get => PathResolver.GetSvgPath("signal_flag_blue_plus"); }
        /// <summary>
        /// CubesAdd uses cubes_add and AddEquipment uses cubes_add_white, another plain and white
        /// pair.
        /// </summary>
        public static string CubesAdd { get => PathResolver.GetSvgPath("cubes_add"); }
        public static string Absence { get => PathResolver.GetSvgPath("worker_unavailable"); }
        public static string Gearwheels { get => PathResolver.GetSvgPath("gearwheels"); }
        public static string NavigationUpRight { get => PathResolver.GetSvgPath("nav_up_right"); }
        public static string PaperJet { get => PathResolver.GetSvgPath("paper_jet"); }
        public static string PaperJetWhite { get => PathResolver.GetSvgPath("paper_jet_white"); }
        public static string EditPencilYellow { get => PathResolver.GetSvgPath("pencil_yellow"); }
        public static string CheckSupplierStatus { get => PathResolver.GetSvgPath("question"); }
        public static string Check { get => PathResolver.GetSvgPath("check"); }
        public static string AddEquipment { get => PathResolver.GetSvgPath("cubes_add_white"); }
        public static string AddSite { get => PathResolver.GetSvgPath("signal_flag_blue_plus_white"); }
        public static string Filter { get => PathResolver.GetSvgPath("filter"); }
        /// <summary>
        /// CubesWhite repeats the cubes_white name of EquipmentWhite.
        /// </summary>
        public static string CubesWhite { get => PathResolver.GetSvgPath("cubes_white"); }
        public static string Combine { get => PathResolver.GetSvgPath("arrows_merge_white"); }
        public static string Use { get => PathResolver.GetSvgPath("check_white_thick"); }
        public static string User_Question { get => PathResolver.GetSvgPath("user_questionmark"); }
        public static string LayoutMode_List { get => PathResolver.GetSvgPath("text_list"); }
        public static string LayoutMode_Grid { get => PathResolver.GetSvgPath("text_thumbnail"); }
        public static string VanRays { get => PathResolver.GetSvgPath("van_rays"); }
        public static string VanRaysWhite { get => PathResolver.GetSvgPath("van_rays_white"); }

        /// <summary>
        /// RemoveArticle uses garbage_empty rather than the delete name that Delete uses.
        /// </summary>
        public static string RemoveArticle { get => PathResolver.GetSvgPath("garbage_empty"); }
        /// <summary>
        /// Accept and Decline are the green and red thumb variants, separate from the plain
        /// hand_thumb_down that Reject uses.
        /// </summary>
        public static string Accept { get => PathResolver.GetSvgPath("hand_thumb_up_green"); }
        public static string Decline { get => PathResolver.GetSvgPath("hand_thumb_down_red"); }
        /// <summary>
        /// Both quote icons combine a tool name with calculator, the name that Quote uses alone.
        /// </summary>
        public static string RepairQuote { get => PathResolver.GetSvgPath("hammer_sledge_calculator"); }
        public static string InstallationQuote { get => PathResolver.GetSvgPath("wrench_calculator"); }
        public static string Share { get => PathResolver.GetSvgPath("share"); }
        /// <summary>
        /// document_text_plus builds on the document_text name of Document.
        /// </summary>
        public static string AddDocument { get => PathResolver.GetSvgPath("document_text_plus"); }
        public static string MoveEntryToAnotherOrder { get => PathResolver.GetSvgPath("arrow_move"); }
    }
}
