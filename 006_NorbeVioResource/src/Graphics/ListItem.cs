/*
 * Exposes the icon paths used on list rows as static read-only properties. Most getters pass a
 * fixed icon name to PathResolver.GetSvgPath on every read, so nothing is cached and each access
 * builds a new string. Four document properties (other, picture, master link and circuit list)
 * read a Menu property instead, which keeps those row icons equal to the menu ones. Several
 * properties here resolve to the same icon name, but they stay independent, so changing one name
 * does not change the others.
 */
namespace NorbeVio.Resource.Graphics
{
    //Row
    public class ListItem
    {
        //List item
        public static string ListItemChangeAmount { get => PathResolver.GetSvgPath("plus-minus"); }
        public static string ListItemDotsButton { get => PathResolver.GetSvgPath("dots_vertical"); }
        public static string ListItemEquipmentSmall { get => PathResolver.GetSvgPath("cubes_colors"); }
        public static string ListItemSiteSmall { get => PathResolver.GetSvgPath("signal_flag_blue"); }
        public static string ListItemRepairOrderSmall { get => PathResolver.GetSvgPath("wrench"); }
        public static string ListItemPriorityLowSmall { get => PathResolver.GetSvgPath("arrow_down"); }
        public static string ListItemPriorityHighSmall { get => PathResolver.GetSvgPath("priority_high"); }
        public static string ListItemMessagesSmall { get => PathResolver.GetSvgPath("note_pinned_filled"); }
        /// <summary>
        /// Uses check_green, the same name as Done further down; the two properties are separate
        /// and must be edited one by one to stay in step.
        /// </summary>
        public static string ListItemOrderStatusIsFinished { get => PathResolver.GetSvgPath("check_green"); }
        public static string ListItemOrderStatusIsNotRead { get => PathResolver.GetSvgPath("dot_blue"); }
        public static string ListItemStatusStarted { get => PathResolver.GetSvgPath("dot_yellow"); }
        /// <summary>
        /// Same ambulance name as Menu.RushOrder, but looked up here directly rather than read from
        /// Menu.
        /// </summary>
        public static string ListItemOrderStatusIsRush { get => PathResolver.GetSvgPath("ambulance"); }
        public static string ListItemInstallationOrderSmall { get => PathResolver.GetSvgPath("hammer_sledge"); }
        public static string ListItemServiceOrderSmall { get => PathResolver.GetSvgPath("recycle"); }
        public static string ListItemEquipmentPreinstalledSmall { get => PathResolver.GetSvgPath("cubes_yellow"); }
        public static string ListItemDescriptionStatusOnlyMine { get => PathResolver.GetSvgPath("worker"); }
        /// <summary>
        /// home_red is also returned by PurchaseOrderListItemMainStore.
        /// </summary>
        public static string ListItemDescriptionStatusIsInternal { get => PathResolver.GetSvgPath("home_red"); }
        public static string ListItemFinishedNotSigned { get => PathResolver.GetSvgPath("signature_yellow"); }
        public static string ListItemHCInfo { get => PathResolver.GetSvgPath("information"); }
        /// <summary>
        /// Same lock_yellow name as SettingsIcons.LockSmall.
        /// </summary>
        public static string ListItemHCLock { get => PathResolver.GetSvgPath("lock_yellow"); }
        public static string ListItemHCExternalVoucher { get => PathResolver.GetSvgPath("receipt"); }
        public static string ListItemHCSigned { get => PathResolver.GetSvgPath("signature"); }
        public static string ListItemHCSignable { get => PathResolver.GetSvgPath("form_list_signature"); }
        public static string ListItemHCTravellog { get => PathResolver.GetSvgPath("notebook_car"); }
        public static string ListItemHCTimeInfo { get => PathResolver.GetSvgPath("clock"); }
        public static string ListItemMaterialPurchase { get => PathResolver.GetSvgPath("shopping_cart"); }
        /// <summary>
        /// The three material properties form a set for none, some and all, backed by the empty,
        /// half and full versions of one circle shape.
        /// </summary>
        public static string ListItemMaterialNone { get => PathResolver.GetSvgPath("shape_circle"); }
        public static string ListItemMaterialSome { get => PathResolver.GetSvgPath("shape_circle_half"); }
        public static string ListItemMaterialAll { get => PathResolver.GetSvgPath("shape_circle_full"); }
        /// <summary>
        /// Reads Menu.OtherDocument, which resolves to document_empty. Menu in turn reads
        /// ListItemDocumentWord and ListItemDocumentExcel from this class, so each chain of reads
        /// between the two classes must end in a direct GetSvgPath call, or a read would recurse
        /// until the stack overflows.
        /// </summary>
        public static string ListItemDocumentOther { get => Menu.OtherDocument; }
        /// <summary>
        /// Reads Menu.Picture (photo_landscape), the same name that Menu.AddFromGallery and
        /// Menu.ChecklistDocuments resolve to.
        /// </summary>
        public static string ListItemDocumentPicture { get => Menu.Picture; }
        public static string ListItemDocumentSound { get => PathResolver.GetSvgPath("loudspeaker"); }
        public static string ListItemDocumentWord { get => PathResolver.GetSvgPath("document_word"); }
        public static string ListItemDocumentExcel { get => PathResolver.GetSvgPath("document_excel"); }
        public static string ListItemDocumentHTML { get => PathResolver.GetSvgPath("document_html"); }
        public static string ListItemDocumentPDF { get => PathResolver.GetSvgPath("document_pdf"); }
        public static string ListItemDocumentAVI { get => PathResolver.GetSvgPath("film"); }
        public static string ListItemDocumentFolder { get => PathResolver.GetSvgPath("folder"); }
        /// <summary>
        /// Reads Menu.MasterlinkEurolink (document_gauge), and the next line reads Menu.CircuitList
        /// (form_list).
        /// </summary>
        public static string ListItemDocumentMasterLink { get => Menu.MasterlinkEurolink; }
        public static string ListItemDocumentCircuitList { get => Menu.CircuitList; }
        public static string ListItemDocumentPlugin { get => PathResolver.GetSvgPath("document_plugin"); }
        /// <summary>
        /// sign_warning_filled_red is shared with Overdue further down.
        /// </summary>
        public static string ListItemChecklistHasMandatoryPoints { get => PathResolver.GetSvgPath("sign_warning_filled_red"); }
        public static string CheckboxChecked { get => PathResolver.GetSvgPath("checkbox"); }
        /// <summary>
        /// checkbox_old is also the name behind Menu.Checklists.
        /// </summary>
        public static string CheckboxCheckedOld { get => PathResolver.GetSvgPath("checkbox_old"); }
        public static string CheckboxNo { get => PathResolver.GetSvgPath("checkbox_red"); }
        public static string CheckboxNotDone { get => PathResolver.GetSvgPath("sign_forbidden_grey"); }
        public static string CheckboxNone { get => PathResolver.GetSvgPath("checkbox_unchecked_red"); }
        public static string CheckboxNonMandatory { get => PathResolver.GetSvgPath("checkbox_unchecked"); }
        public static string ActiveRegistrations { get => PathResolver.GetSvgPath("media_play"); }
        public static string NoRegistrations { get => PathResolver.GetSvgPath("arrows_back_forth"); }
        /// <summary>
        /// Same worker_red name as Menu.MainParticipant; the two properties are looked up
        /// independently.
        /// </summary>
        public static string MainParticipant { get => PathResolver.GetSvgPath("worker_red"); }
        public static string MainStore { get => PathResolver.GetSvgPath("home"); }
        public static string Order { get => PathResolver.GetSvgPath("clipboard"); }
        /// <summary>
        /// Store and PurchaseOrderListItemStore both resolve to van, as does Menu.Store.
        /// </summary>
        public static string Store { get => PathResolver.GetSvgPath("van"); }
        public static string Done { get => PathResolver.GetSvgPath("check_green"); }
        public static string Dismissed { get => PathResolver.GetSvgPath("sign_forbidden"); }
        /// <summary>
        /// scroll_warning is also returned by Menu.Events.
        /// </summary>
        public static string Pending { get => PathResolver.GetSvgPath("scroll_warning"); }
        public static string Stopped { get => PathResolver.GetSvgPath("media_stop"); }
        public static string Paused { get => PathResolver.GetSvgPath("media_pause"); }
        public static string Overdue { get => PathResolver.GetSvgPath("sign_warning_filled_red"); }
        public static string Warning { get => PathResolver.GetSvgPath("sign_warning_filled_yellow"); }
        public static string MergedTrip { get => PathResolver.GetSvgPath("link"); }
        public static string ListItemDocumentURL { get => PathResolver.GetSvgPath("earth_link"); }
        public static string DragAndDropIndicator { get => PathResolver.GetSvgPath("sort_up_down"); }
        public static string Package { get => PathResolver.GetSvgPath("package"); }
        /// <summary>
        /// Shares home_red with ListItemDescriptionStatusIsInternal; the two properties that follow
        /// add a _plus or _delete suffix to that same base name.
        /// </summary>
        public static string PurchaseOrderListItemMainStore { get => PathResolver.GetSvgPath("home_red"); }
        public static string PurchaseOrderListItemAddedInOffice { get => PathResolver.GetSvgPath("home_red_plus"); }
        public static string PurchaseOrderListItemTakenInOffice { get => PathResolver.GetSvgPath("home_red_delete"); }
        /// <summary>
        /// smartphone_plus and smartphone_delete build on the smartphone name that
        /// SettingsIcons.PDA uses.
        /// </summary>
        public static string PurchaseOrderListItemAddedByOtherPDA { get => PathResolver.GetSvgPath("smartphone_plus"); }
        public static string PurchaseOrderListItemTakenByOtherPDA { get => PathResolver.GetSvgPath("smartphone_delete"); }
        public static string PurchaseOrderListItemStore { get => PathResolver.GetSvgPath("van"); }
        public static string PurchaseOrderListStatusReceipts { get => PathResolver.GetSvgPath("box_closed_red_arrow_up"); }
        public static string PurchaseOrderListStatusNotSent { get => PathResolver.GetSvgPath("shopping_cart_full"); }
        /// <summary>
        /// Orange variant of the van name used by PurchaseOrderListItemStore.
        /// </summary>
        public static string PurchaseOrderListItemStoreOrange { get => PathResolver.GetSvgPath("van_orange"); }
        public static string Approved { get => PathResolver.GetSvgPath("ok"); }
        #region Checklists

        public static string ChecklistTypeHeader { get => PathResolver.GetSvgPath("checklist_heading"); }
        public static string ChecklistTypeCarriedoutNotrelevant { get => PathResolver.GetSvgPath("checklist_check_green"); }
        public static string ChecklistTypeYesNoNotrelevant { get => PathResolver.GetSvgPath("checklist_yes_no"); }
        public static string ChecklistTypeOkDiscrepancy { get => PathResolver.GetSvgPath("checklist_ok"); }
        public static string ChecklistTypeText { get => PathResolver.GetSvgPath("checklist_text"); }
        public static string ChecklistTypeList { get => PathResolver.GetSvgPath("checklist_list"); }
        public static string ChecklistTypeDate { get => PathResolver.GetSvgPath("checklist_calendar"); }
        public static string ChecklistTypeNumeric { get => PathResolver.GetSvgPath("checklist_number"); }

        #endregion

        /// <summary>
        /// A red and a green variant of the warranty icon, selected by name suffix.
        /// </summary>
        public static string WarrantyRed { get => PathResolver.GetSvgPath("warranty_red"); }
        public static string WarrantyGreen { get => PathResolver.GetSvgPath("warranty_green"); }


    }
}
