/*
 * Exposes localized text as typed static string properties, so callers write
 * SharedStrings.Report_Total instead of passing key strings around. Each getter passes its own
 * name, as a string literal, to ResourceManager.GetString together with the shared resourceCulture
 * field, and returns whatever that lookup yields. Nothing is cached in this class: each read
 * repeats the lookup, so a change of culture shows up on the next read of any property. The keys
 * fall into flat groups by prefix, such as Report_, Schedule, ServiceTasks, Settings_,
 * SettingsEmail_ and Share_. The prefix is only part of the key string and plays no role in the
 * lookup.
 */
namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {
        
        /// <summary>
        /// The property has a getter and no setter, so callers cannot overwrite the text at
        /// runtime. Different wording has to come from the resource entries for the culture in use.
        /// </summary>
        public static string Report_LastWeeks {
            get {
                // GetString first searches the resources of the given culture, then its parent
                // cultures, then the neutral resources. With a culture of nl-BE the order is
                // nl-BE, then nl, then the neutral set, and the first set that holds the key
                // supplies the text.
                return ResourceManager.GetString("Report_LastWeeks", resourceCulture);
            }
        }
        
        public static string Report_LoggedToAnotherDeviceQuestion {
            get {
                // If no culture in that chain holds the key, the neutral set included, GetString
                // returns null instead of throwing. So this property can yield null, and callers
                // that format, measure or split the text must allow for it.
                return ResourceManager.GetString("Report_LoggedToAnotherDeviceQuestion", resourceCulture);
            }
        }
        
        public static string Report_LoggedToAnotherDeviceQuestionWarning {
            get {
                // If the entry stored under this key is not a string, for example an embedded
                // image or a stream, GetString throws InvalidOperationException rather than
                // returning null.
                return ResourceManager.GetString("Report_LoggedToAnotherDeviceQuestionWarning", resourceCulture);
            }
        }
        
        public static string Report_MainParticipant {
            get {
                // Keys are compared case-sensitively unless IgnoreCase has been set on the
                // ResourceManager. An entry named report_mainparticipant would not satisfy this
                // lookup, and the getter would return null.
                return ResourceManager.GetString("Report_MainParticipant", resourceCulture);
            }
        }
        
        public static string Report_Manufacturer {
            get {
                // When resourceCulture is null, GetString uses the calling thread's
                // CurrentUICulture. Two threads with different UI cultures reading this property
                // at the same moment can then receive different text.
                return ResourceManager.GetString("Report_Manufacturer", resourceCulture);
            }
        }
        
        public static string Report_Markup {
            get {
                // ResourceManager caches each culture's resource set after the first load, so
                // later reads cost an in-memory lookup rather than a file read. A caller that
                // reads the same label inside a loop can still keep it in a local to skip even
                // that.
                return ResourceManager.GetString("Report_Markup", resourceCulture);
            }
        }
        
        public static string Report_MeasuringValue {
            get {
                // ResourceManager.GetString can be called from several threads at once, so these
                // getters add no locking of their own.
                return ResourceManager.GetString("Report_MeasuringValue", resourceCulture);
            }
        }
        
        public static string Report_Mobile {
            get {
                // If no resources at all can be found for the assembly, not even the neutral set,
                // GetString throws MissingManifestResourceException. Every property shares the
                // same manager, so that failure appears on whichever property is read first.
                return ResourceManager.GetString("Report_Mobile", resourceCulture);
            }
        }
        
        public static string Report_Model {
            get {
                // The property name and the key literal are the same text. Renaming the property
                // with a refactoring tool leaves the literal unchanged, so the literal and the
                // resource entry must be changed together or the getter returns null.
                return ResourceManager.GetString("Report_Model", resourceCulture);
            }
        }
        
        public static string Report_MultipleDevices {
            get {
                return ResourceManager.GetString("Report_MultipleDevices", resourceCulture);
            }
        }
        
        public static string Report_Name {
            get {
                // The string is returned exactly as stored. No trimming, casing or escaping is
                // applied here, so leading spaces, line breaks or markup in the entry reach the
                // caller unchanged.
                return ResourceManager.GetString("Report_Name", resourceCulture);
            }
        }
        
        public static string Report_NewOrderHeader {
            get {
                return ResourceManager.GetString("Report_NewOrderHeader", resourceCulture);
            }
        }
        
        public static string Report_NotIncludedHours {
            get {
                // If a caller passes this result as the format argument of string.Format and the
                // lookup returned null, string.Format throws ArgumentNullException. Plain
                // concatenation with null instead just leaves the missing part out.
                return ResourceManager.GetString("Report_NotIncludedHours", resourceCulture);
            }
        }
        
        public static string Report_NumberOfPassengers {
            get {
                return ResourceManager.GetString("Report_NumberOfPassengers", resourceCulture);
            }
        }
        
        public static string Report_OngoingActivityStarted {
            get {
                return ResourceManager.GetString("Report_OngoingActivityStarted", resourceCulture);
            }
        }
        
        public static string Report_Order {
            get {
                // Report_Order, Report_OrderCustomer and Report_OrderHeader share a prefix but are
                // separate entries. The lookup matches whole names only and never falls back from
                // a longer key to a shorter one.
                return ResourceManager.GetString("Report_Order", resourceCulture);
            }
        }
        
        public static string Report_OrderCustomer {
            get {
                return ResourceManager.GetString("Report_OrderCustomer", resourceCulture);
            }
        }
        
        public static string Report_OrderHeader {
            get {
                return ResourceManager.GetString("Report_OrderHeader", resourceCulture);
            }
        }
        
        public static string Report_Other {
            get {
                return ResourceManager.GetString("Report_Other", resourceCulture);
            }
        }
        
        public static string Report_OurReferenceShort {
            get {
                return ResourceManager.GetString("Report_OurReferenceShort", resourceCulture);
            }
        }
        
        public static string Report_Participants {
            get {
                return ResourceManager.GetString("Report_Participants", resourceCulture);
            }
        }
        
        public static string Report_Period {
            get {
                // The getter adds no value of its own. Any period, date or number shown next to
                // this label must be combined with it by the caller.
                return ResourceManager.GetString("Report_Period", resourceCulture);
            }
        }
        
        public static string Report_Placed {
            get {
                return ResourceManager.GetString("Report_Placed", resourceCulture);
            }
        }
        
        public static string Report_PlusVAT {
            get {
                return ResourceManager.GetString("Report_PlusVAT", resourceCulture);
            }
        }
        
        public static string Report_PreviousWeek {
            get {
                return ResourceManager.GetString("Report_PreviousWeek", resourceCulture);
            }
        }
        
        public static string Report_PurchaseOrder_PurchaseOrderFrom {
            get {
                // The second underscore does not make a nested lookup.
                // Report_PurchaseOrder_PurchaseOrderFrom is one flat name and is matched as a
                // whole.
                return ResourceManager.GetString("Report_PurchaseOrder_PurchaseOrderFrom", resourceCulture);
            }
        }
        
        public static string Report_Purpose {
            get {
                return ResourceManager.GetString("Report_Purpose", resourceCulture);
            }
        }
        
        public static string Report_Quantity {
            get {
                return ResourceManager.GetString("Report_Quantity", resourceCulture);
            }
        }
        
        public static string Report_Quote {
            get {
                return ResourceManager.GetString("Report_Quote", resourceCulture);
            }
        }
        
        public static string Report_QuoteSummary {
            get {
                return ResourceManager.GetString("Report_QuoteSummary", resourceCulture);
            }
        }
        
        public static string Report_Rate {
            get {
                return ResourceManager.GetString("Report_Rate", resourceCulture);
            }
        }
        
        public static string Report_RejectReason {
            get {
                return ResourceManager.GetString("Report_RejectReason", resourceCulture);
            }
        }
        
        public static string Report_Report {
            get {
                return ResourceManager.GetString("Report_Report", resourceCulture);
            }
        }
        
        public static string Report_Role {
            get {
                return ResourceManager.GetString("Report_Role", resourceCulture);
            }
        }
        
        public static string Report_Selection {
            get {
                return ResourceManager.GetString("Report_Selection", resourceCulture);
            }
        }
        
        public static string Report_SerialNumber {
            get {
                return ResourceManager.GetString("Report_SerialNumber", resourceCulture);
            }
        }
        
        public static string Report_ServiceFrom {
            get {
                // The lookup does no stemming or plural handling. Report_ServiceFrom and the next
                // key, Report_ServiceFroms, are resolved independently, and each needs its own
                // entry in every culture that should translate it.
                return ResourceManager.GetString("Report_ServiceFrom", resourceCulture);
            }
        }
        
        public static string Report_ServiceFroms {
            get {
                return ResourceManager.GetString("Report_ServiceFroms", resourceCulture);
            }
        }
        
        public static string Report_ServiceReport {
            get {
                return ResourceManager.GetString("Report_ServiceReport", resourceCulture);
            }
        }
        
        public static string Report_SetDate {
            get {
                return ResourceManager.GetString("Report_SetDate", resourceCulture);
            }
        }
        
        public static string Report_Show {
            get {
                return ResourceManager.GetString("Report_Show", resourceCulture);
            }
        }
        
        public static string Report_ShowActionPlan {
            get {
                return ResourceManager.GetString("Report_ShowActionPlan", resourceCulture);
            }
        }
        
        public static string Report_ShowOnlyDiscrepancies {
            get {
                return ResourceManager.GetString("Report_ShowOnlyDiscrepancies", resourceCulture);
            }
        }
        
        public static string Report_ShowTaskId {
            get {
                return ResourceManager.GetString("Report_ShowTaskId", resourceCulture);
            }
        }
        
        public static string Report_Signature {
            get {
                // Report_Signature, Report_Signed and Report_UserSignature are separate keys. A
                // culture that translates only some of them returns neutral text for the rest.
                return ResourceManager.GetString("Report_Signature", resourceCulture);
            }
        }
        
        public static string Report_Signed {
            get {
                return ResourceManager.GetString("Report_Signed", resourceCulture);
            }
        }
        
        public static string Report_SiteEquipment {
            get {
                return ResourceManager.GetString("Report_SiteEquipment", resourceCulture);
            }
        }
        
        public static string Report_Start {
            get {
                return ResourceManager.GetString("Report_Start", resourceCulture);
            }
        }
        
        public static string Report_StartDate {
            get {
                return ResourceManager.GetString("Report_StartDate", resourceCulture);
            }
        }
        
        public static string Report_Status {
            get {
                return ResourceManager.GetString("Report_Status", resourceCulture);
            }
        }
        
        public static string Report_StatusDone {
            get {
                // Report_StatusDone and Report_StatusNotDone only return text. Choosing one of
                // them for a given status is left to the caller; this class holds no logic to pick
                // between them.
                return ResourceManager.GetString("Report_StatusDone", resourceCulture);
            }
        }
        
        public static string Report_StatusNotDone {
            get {
                return ResourceManager.GetString("Report_StatusNotDone", resourceCulture);
            }
        }
        
        public static string Report_Sum {
            get {
                return ResourceManager.GetString("Report_Sum", resourceCulture);
            }
        }
        
        public static string Report_SummaryOrder {
            get {
                return ResourceManager.GetString("Report_SummaryOrder", resourceCulture);
            }
        }
        
        public static string Report_TaskId {
            get {
                return ResourceManager.GetString("Report_TaskId", resourceCulture);
            }
        }
        
        public static string Report_Telephone {
            get {
                return ResourceManager.GetString("Report_Telephone", resourceCulture);
            }
        }
        
        public static string Report_ThisWeek {
            get {
                // Relative period labels such as this one, Report_Today and Report_PreviousWeek
                // are fixed text. No date is computed or inserted by the getter, so the label does
                // not change with the current day.
                return ResourceManager.GetString("Report_ThisWeek", resourceCulture);
            }
        }
        
        public static string Report_To {
            get {
                return ResourceManager.GetString("Report_To", resourceCulture);
            }
        }
        
        public static string Report_ToDate {
            get {
                return ResourceManager.GetString("Report_ToDate", resourceCulture);
            }
        }
        
        public static string Report_Today {
            get {
                return ResourceManager.GetString("Report_Today", resourceCulture);
            }
        }
        
        public static string Report_Total {
            get {
                // Fallback works per key, not per screen. A culture whose resources translate
                // Report_Total but not Report_Totals returns the translated first and the neutral
                // second, so one view can show two languages side by side.
                return ResourceManager.GetString("Report_Total", resourceCulture);
            }
        }
        
        public static string Report_TotalFor {
            get {
                return ResourceManager.GetString("Report_TotalFor", resourceCulture);
            }
        }
        
        public static string Report_TotalForHoursAndCosts {
            get {
                return ResourceManager.GetString("Report_TotalForHoursAndCosts", resourceCulture);
            }
        }
        
        public static string Report_TotalForMaterial {
            get {
                return ResourceManager.GetString("Report_TotalForMaterial", resourceCulture);
            }
        }
        
        public static string Report_TotalForQuote {
            get {
                return ResourceManager.GetString("Report_TotalForQuote", resourceCulture);
            }
        }
        
        public static string Report_Totals {
            get {
                return ResourceManager.GetString("Report_Totals", resourceCulture);
            }
        }
        
        public static string Report_Trailer {
            get {
                return ResourceManager.GetString("Report_Trailer", resourceCulture);
            }
        }
        
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        
        public static string Report_Unit {
            get {
                return ResourceManager.GetString("Report_Unit", resourceCulture);
            }
        }
        
        public static string Report_UserSignature {
            get {
                return ResourceManager.GetString("Report_UserSignature", resourceCulture);
            }
        }
        
        public static string Report_Wholesaler {
            get {
                return ResourceManager.GetString("Report_Wholesaler", resourceCulture);
            }
        }
        
        public static string Report_WorkLocation {
            get {
                return ResourceManager.GetString("Report_WorkLocation", resourceCulture);
            }
        }
        
        public static string ScheduleDayViewMode {
            get {
                // From here the keys leave the Report_ prefix, but the getters follow the same
                // pattern. A new key needs both a resource entry and a property whose literal
                // spells that entry's name exactly.
                return ResourceManager.GetString("ScheduleDayViewMode", resourceCulture);
            }
        }
        
        public static string ScheduleMonthViewMode {
            get {
                return ResourceManager.GetString("ScheduleMonthViewMode", resourceCulture);
            }
        }
        
        public static string ScheduleOptions {
            get {
                return ResourceManager.GetString("ScheduleOptions", resourceCulture);
            }
        }
        
        public static string ScheduleOptions_DragDropSnap {
            get {
                return ResourceManager.GetString("ScheduleOptions_DragDropSnap", resourceCulture);
            }
        }
        
        public static string ScheduleOptions_ExternalCalendars {
            get {
                return ResourceManager.GetString("ScheduleOptions_ExternalCalendars", resourceCulture);
            }
        }
        
        public static string ScheduleOptions_TimeInterval {
            get {
                return ResourceManager.GetString("ScheduleOptions_TimeInterval", resourceCulture);
            }
        }
        
        public static string SchedulerOptions_CalendarColor {
            get {
                // This key begins with SchedulerOptions_, while the keys around it begin with
                // ScheduleOptions_. Only the literal is looked up, so the resource entry must
                // carry this exact prefix for the text to be found.
                return ResourceManager.GetString("SchedulerOptions_CalendarColor", resourceCulture);
            }
        }
        
        public static string ScheduleTimelineViewMode {
            get {
                return ResourceManager.GetString("ScheduleTimelineViewMode", resourceCulture);
            }
        }
        
        public static string ScheduleWeekViewMode {
            get {
                return ResourceManager.GetString("ScheduleWeekViewMode", resourceCulture);
            }
        }
        
        public static string SearchResult_NothingFound {
            get {
                return ResourceManager.GetString("SearchResult_NothingFound", resourceCulture);
            }
        }
        
        public static string SelectFieldForGrouping {
            get {
                return ResourceManager.GetString("SelectFieldForGrouping", resourceCulture);
            }
        }
        
        public static string SendMail_AttachmentClear {
            get {
                return ResourceManager.GetString("SendMail_AttachmentClear", resourceCulture);
            }
        }
        
        public static string SendMail_AttachmentWarning {
            get {
                return ResourceManager.GetString("SendMail_AttachmentWarning", resourceCulture);
            }
        }
        
        public static string Service_Tasks {
            get {
                // Service_Tasks, ServiceTasksDetail_ and ServiceTasksList_ differ in where the
                // underscore falls. The lookup treats them as unrelated names, with no grouping
                // between them.
                return ResourceManager.GetString("Service_Tasks", resourceCulture);
            }
        }
        
        public static string ServiceTasksDetail_Comment {
            get {
                return ResourceManager.GetString("ServiceTasksDetail_Comment", resourceCulture);
            }
        }
        
        public static string ServiceTasksDetail_DiscrepancyTitle {
            get {
                return ResourceManager.GetString("ServiceTasksDetail_DiscrepancyTitle", resourceCulture);
            }
        }
        
        public static string ServiceTasksDetail_MeasuringValue {
            get {
                return ResourceManager.GetString("ServiceTasksDetail_MeasuringValue", resourceCulture);
            }
        }
        
        public static string ServiceTasksDetail_StateTitle {
            get {
                return ResourceManager.GetString("ServiceTasksDetail_StateTitle", resourceCulture);
            }
        }
        
        public static string ServiceTasksList_CreateRepairOrder {
            get {
                // ServiceTasksList_CreateRepairOrder and ServiceTasksList_CreateRepairQuote are
                // read on demand like every other key. Reading one does not load or validate the
                // other, so a missing entry only surfaces when its own property is read.
                return ResourceManager.GetString("ServiceTasksList_CreateRepairOrder", resourceCulture);
            }
        }
        
        public static string ServiceTasksList_CreateRepairQuote {
            get {
                return ResourceManager.GetString("ServiceTasksList_CreateRepairQuote", resourceCulture);
            }
        }
        
        public static string ServiceTasksList_EquipmentComments {
            get {
                return ResourceManager.GetString("ServiceTasksList_EquipmentComments", resourceCulture);
            }
        }
        
        public static string ServiceTasksList_EquipmentHistory {
            get {
                return ResourceManager.GetString("ServiceTasksList_EquipmentHistory", resourceCulture);
            }
        }
        
        public static string ServiceTasksList_HideFinished {
            get {
                return ResourceManager.GetString("ServiceTasksList_HideFinished", resourceCulture);
            }
        }
        
        public static string SetRealStartDate_Label {
            get {
                return ResourceManager.GetString("SetRealStartDate_Label", resourceCulture);
            }
        }
        
        public static string SetRealStartDate_Title {
            get {
                return ResourceManager.GetString("SetRealStartDate_Title", resourceCulture);
            }
        }
        
        public static string Settings_About {
            get {
                return ResourceManager.GetString("Settings_About", resourceCulture);
            }
        }
        
        public static string Settings_AlternativeAddress {
            get {
                return ResourceManager.GetString("Settings_AlternativeAddress", resourceCulture);
            }
        }
        
        public static string Settings_AskBeforeDownloadDocument {
            get {
                // The literal is matched against the stored entry name character for character.
                // Any change to one without the other makes this property return null in every
                // culture, the neutral one included.
                return ResourceManager.GetString("Settings_AskBeforeDownloadDocument", resourceCulture);
            }
        }
        
        public static string Settings_AutomaticallyAddToPurchaseOrder {
            get {
                return ResourceManager.GetString("Settings_AutomaticallyAddToPurchaseOrder", resourceCulture);
            }
        }
        
        public static string Settings_BasicData_Title {
            get {
                return ResourceManager.GetString("Settings_BasicData_Title", resourceCulture);
            }
        }
        
        public static string Settings_BelowSetMaximum {
            get {
                return ResourceManager.GetString("Settings_BelowSetMaximum", resourceCulture);
            }
        }
        
        public static string Settings_BelowSetMinimum {
            get {
                return ResourceManager.GetString("Settings_BelowSetMinimum", resourceCulture);
            }
        }
        
        public static string Settings_ChangePassword {
            get {
                return ResourceManager.GetString("Settings_ChangePassword", resourceCulture);
            }
        }
        
        public static string Settings_CollapseChecklist {
            get {
                return ResourceManager.GetString("Settings_CollapseChecklist", resourceCulture);
            }
        }
        
        public static string Settings_ConfirmSyncOprion {
            get {
                return ResourceManager.GetString("Settings_ConfirmSyncOprion", resourceCulture);
            }
        }
        
        public static string Settings_CopyAddress {
            get {
                return ResourceManager.GetString("Settings_CopyAddress", resourceCulture);
            }
        }
        
        public static string Settings_CustomReportDeleteDescription {
            get {
                return ResourceManager.GetString("Settings_CustomReportDeleteDescription", resourceCulture);
            }
        }
        
        public static string Settings_CustomReports {
            get {
                return ResourceManager.GetString("Settings_CustomReports", resourceCulture);
            }
        }
        
        public static string Settings_DatabaseLocation {
            get {
                return ResourceManager.GetString("Settings_DatabaseLocation", resourceCulture);
            }
        }
        
        public static string Settings_DatabaseSize {
            get {
                return ResourceManager.GetString("Settings_DatabaseSize", resourceCulture);
            }
        }
        
        public static string Settings_DataTransferComplete {
            get {
                return ResourceManager.GetString("Settings_DataTransferComplete", resourceCulture);
            }
        }
        
        public static string Settings_DefaultCostElement {
            get {
                return ResourceManager.GetString("Settings_DefaultCostElement", resourceCulture);
            }
        }
        
        public static string Settings_DefaultDeliveryAddress {
            get {
                return ResourceManager.GetString("Settings_DefaultDeliveryAddress", resourceCulture);
            }
        }
        
        public static string Settings_DefaultQuantity {
            get {
                return ResourceManager.GetString("Settings_DefaultQuantity", resourceCulture);
            }
        }
        
        public static string Settings_DefaultStartTime {
            get {
                return ResourceManager.GetString("Settings_DefaultStartTime", resourceCulture);
            }
        }
        
        public static string Settings_DefaultTimeInterval {
            get {
                return ResourceManager.GetString("Settings_DefaultTimeInterval", resourceCulture);
            }
        }
        
        public static string Settings_DeleteFilesConfirmation {
            get {
                return ResourceManager.GetString("Settings_DeleteFilesConfirmation", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_Delete {
            get {
                // The Settings_DisabledNotification_ keys, from Delete down to Unlimited, are
                // independent strings. Which label a notification setting shows is decided by the
                // caller, not by these getters.
                return ResourceManager.GetString("Settings_DisabledNotification_Delete", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_DisabledNotificationPeriod {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_DisabledNotificationPeriod", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_DisableNotificationLabel {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_DisableNotificationLabel", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_End {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_End", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_NotDisabled {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_NotDisabled", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_Start {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_Start", resourceCulture);
            }
        }
        
        public static string Settings_DisabledNotification_Unlimited {
            get {
                return ResourceManager.GetString("Settings_DisabledNotification_Unlimited", resourceCulture);
            }
        }
        
        public static string Settings_DownloadDatabase {
            get {
                // Settings_DownloadDatabase and Settings_DownloadDatabaseFromFTP are distinct
                // keys, even though one name starts with the other. The lookup never trims a
                // suffix to find a shorter match.
                return ResourceManager.GetString("Settings_DownloadDatabase", resourceCulture);
            }
        }
        
        public static string Settings_DownloadDatabaseFromFTP {
            get {
                return ResourceManager.GetString("Settings_DownloadDatabaseFromFTP", resourceCulture);
            }
        }
        
        public static string Settings_EnableTabletMode {
            get {
                return ResourceManager.GetString("Settings_EnableTabletMode", resourceCulture);
            }
        }
        
        public static string Settings_EnterTicketNumber {
            get {
                return ResourceManager.GetString("Settings_EnterTicketNumber", resourceCulture);
            }
        }
        
        public static string Settings_FreeSpaceInternal {
            get {
                return ResourceManager.GetString("Settings_FreeSpaceInternal", resourceCulture);
            }
        }
        
        public static string Settings_FreeSpaceMemoryCard {
            get {
                return ResourceManager.GetString("Settings_FreeSpaceMemoryCard", resourceCulture);
            }
        }
        
        public static string Settings_GenerationOfPurchaseOrder {
            get {
                return ResourceManager.GetString("Settings_GenerationOfPurchaseOrder", resourceCulture);
            }
        }
        
        public static string Settings_InProgress {
            get {
                return ResourceManager.GetString("Settings_InProgress", resourceCulture);
            }
        }
        
        public static string Settings_IntermalMemoryAndFreeSpace {
            get {
                return ResourceManager.GetString("Settings_IntermalMemoryAndFreeSpace", resourceCulture);
            }
        }
        
        public static string Settings_Language {
            get {
                // The language names that follow are read through the same culture as every other
                // key. With a Swedish culture active, the German option shows whatever text the
                // Swedish resources hold for Settings_LanguageGerman, not German text.
                return ResourceManager.GetString("Settings_Language", resourceCulture);
            }
        }
        
        public static string Settings_LanguageCzech {
            get {
                return ResourceManager.GetString("Settings_LanguageCzech", resourceCulture);
            }
        }
        
        public static string Settings_LanguageDanish {
            get {
                return ResourceManager.GetString("Settings_LanguageDanish", resourceCulture);
            }
        }
        
        public static string Settings_LanguageDutchBelgium {
            get {
                // Culture fallback applies to the culture used for the lookup, not to the key.
                // Reading Settings_LanguageDutchBelgium under nl-BE still walks nl-BE, nl and
                // neutral for this one key, and does not redirect to
                // Settings_LanguageFrenchBelgium.
                return ResourceManager.GetString("Settings_LanguageDutchBelgium", resourceCulture);
            }
        }
        
        public static string Settings_LanguageEnglish {
            get {
                return ResourceManager.GetString("Settings_LanguageEnglish", resourceCulture);
            }
        }
        
        public static string Settings_LanguageFinnish {
            get {
                return ResourceManager.GetString("Settings_LanguageFinnish", resourceCulture);
            }
        }
        
        public static string Settings_LanguageFrenchBelgium {
            get {
                return ResourceManager.GetString("Settings_LanguageFrenchBelgium", resourceCulture);
            }
        }
        
        public static string Settings_LanguageGerman {
            get {
                return ResourceManager.GetString("Settings_LanguageGerman", resourceCulture);
            }
        }
        
        public static string Settings_LanguageHungarian {
            get {
                return ResourceManager.GetString("Settings_LanguageHungarian", resourceCulture);
            }
        }
        
        public static string Settings_LanguageItalian {
            get {
                return ResourceManager.GetString("Settings_LanguageItalian", resourceCulture);
            }
        }
        
        public static string Settings_LanguageNorwegian {
            get {
                return ResourceManager.GetString("Settings_LanguageNorwegian", resourceCulture);
            }
        }
        
        public static string Settings_LanguageSpanish {
            get {
                return ResourceManager.GetString("Settings_LanguageSpanish", resourceCulture);
            }
        }
        
        public static string Settings_LanguageSwedish {
            get {
                return ResourceManager.GetString("Settings_LanguageSwedish", resourceCulture);
            }
        }
        
        public static string Settings_LastUsed {
            get {
                return ResourceManager.GetString("Settings_LastUsed", resourceCulture);
            }
        }
        
        public static string Settings_LockedDocumentEditWarning {
            get {
                return ResourceManager.GetString("Settings_LockedDocumentEditWarning", resourceCulture);
            }
        }
        
        public static string Settings_MachineOwner {
            get {
                return ResourceManager.GetString("Settings_MachineOwner", resourceCulture);
            }
        }
        
        public static string Settings_MaterialPrice {
            get {
                return ResourceManager.GetString("Settings_MaterialPrice", resourceCulture);
            }
        }
        
        public static string Settings_MemoryCardAndFreeSpace {
            get {
                return ResourceManager.GetString("Settings_MemoryCardAndFreeSpace", resourceCulture);
            }
        }
        
        public static string Settings_MergeMatchingElements {
            get {
                return ResourceManager.GetString("Settings_MergeMatchingElements", resourceCulture);
            }
        }
        
        public static string Settings_MoveToInternalMemory {
            get {
                return ResourceManager.GetString("Settings_MoveToInternalMemory", resourceCulture);
            }
        }
        
        public static string Settings_MoveToMemoryCard {
            get {
                return ResourceManager.GetString("Settings_MoveToMemoryCard", resourceCulture);
            }
        }
        
        public static string Settings_MyIP {
            get {
                return ResourceManager.GetString("Settings_MyIP", resourceCulture);
            }
        }
        
        public static string Settings_NameChecklistsAutomatically {
            get {
                return ResourceManager.GetString("Settings_NameChecklistsAutomatically", resourceCulture);
            }
        }
        
        public static string Settings_Notification_Calendar {
            get {
                return ResourceManager.GetString("Settings_Notification_Calendar", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarOrderOptionApp {
            get {
                // The three CalendarOrderOption keys are separate strings. Their order in this
                // class has no meaning for the lookup; which option is listed or selected is up to
                // the caller.
                return ResourceManager.GetString("Settings_Notification_CalendarOrderOptionApp", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarOrderOptionAppAndAlarm {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarOrderOptionAppAndAlarm", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarOrderOptionNone {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarOrderOptionNone", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarOrderTasks {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarOrderTasks", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarReminder {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarReminder", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarReminderHour {
            get {
                // Settings_Notification_CalendarReminderHour and CalendarReminderMinutes return
                // labels only. No hour or minute value is stored or converted here.
                return ResourceManager.GetString("Settings_Notification_CalendarReminderHour", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarReminderMinutes {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarReminderMinutes", resourceCulture);
            }
        }
        
        public static string Settings_Notification_CalendarShowPersonalAppointments {
            get {
                return ResourceManager.GetString("Settings_Notification_CalendarShowPersonalAppointments", resourceCulture);
            }
        }
        
        public static string Settings_Notification_Event {
            get {
                return ResourceManager.GetString("Settings_Notification_Event", resourceCulture);
            }
        }
        
        public static string Settings_Notification_KeepAppointments {
            get {
                return ResourceManager.GetString("Settings_Notification_KeepAppointments", resourceCulture);
            }
        }
        
        public static string Settings_Notification_Title {
            get {
                return ResourceManager.GetString("Settings_Notification_Title", resourceCulture);
            }
        }
        
        public static string Settings_OnlyStockControlledArticles {
            get {
                return ResourceManager.GetString("Settings_OnlyStockControlledArticles", resourceCulture);
            }
        }
        
        public static string Settings_Options {
            get {
                return ResourceManager.GetString("Settings_Options", resourceCulture);
            }
        }
        
        public static string Settings_OrderSummary {
            get {
                return ResourceManager.GetString("Settings_OrderSummary", resourceCulture);
            }
        }
        
        public static string Settings_Picture_PictureSizeLabel {
            get {
                // Settings_Picture_PictureSizeLabel holds only text. Any size value shown with it
                // comes from elsewhere and is not checked or formatted by this getter.
                return ResourceManager.GetString("Settings_Picture_PictureSizeLabel", resourceCulture);
            }
        }
        
        public static string Settings_Picture_Title {
            get {
                return ResourceManager.GetString("Settings_Picture_Title", resourceCulture);
            }
        }
        
        public static string Settings_Port {
            get {
                return ResourceManager.GetString("Settings_Port", resourceCulture);
            }
        }
        
        public static string Settings_PreparingDatabase {
            get {
                return ResourceManager.GetString("Settings_PreparingDatabase", resourceCulture);
            }
        }
        
        public static string Settings_ReleaseNotes {
            get {
                return ResourceManager.GetString("Settings_ReleaseNotes", resourceCulture);
            }
        }
        
        public static string Settings_RememberDate {
            get {
                return ResourceManager.GetString("Settings_RememberDate", resourceCulture);
            }
        }
        
        public static string Settings_ReplaceAllStoreContent {
            get {
                // Settings_ReplaceAllStoreContent and its Warning counterpart are looked up
                // separately. If the warning entry is missing in the active culture chain, the
                // warning getter returns null while the action label still resolves.
                return ResourceManager.GetString("Settings_ReplaceAllStoreContent", resourceCulture);
            }
        }
        
        public static string Settings_ReplaceAllStoreContentWarning {
            get {
                return ResourceManager.GetString("Settings_ReplaceAllStoreContentWarning", resourceCulture);
            }
        }
        
        public static string Settings_ServerAddress {
            get {
                return ResourceManager.GetString("Settings_ServerAddress", resourceCulture);
            }
        }
        
        public static string Settings_SetDefaultMenuSettings {
            get {
                return ResourceManager.GetString("Settings_SetDefaultMenuSettings", resourceCulture);
            }
        }
        
        public static string Settings_ShowCostElementNo {
            get {
                return ResourceManager.GetString("Settings_ShowCostElementNo", resourceCulture);
            }
        }
        
        public static string Settings_ShowEmployeeNo {
            get {
                return ResourceManager.GetString("Settings_ShowEmployeeNo", resourceCulture);
            }
        }
        
        public static string Settings_ShowInOrderSummary {
            get {
                return ResourceManager.GetString("Settings_ShowInOrderSummary", resourceCulture);
            }
        }
        
        public static string Settings_ShowStatusIndicators {
            get {
                return ResourceManager.GetString("Settings_ShowStatusIndicators", resourceCulture);
            }
        }
        
        public static string Settings_StartFinishDate {
            get {
                return ResourceManager.GetString("Settings_StartFinishDate", resourceCulture);
            }
        }
        
        public static string Settings_SupportFunctionDescription {
            get {
                return ResourceManager.GetString("Settings_SupportFunctionDescription", resourceCulture);
            }
        }
        
        public static string Settings_SystemTools {
            get {
                return ResourceManager.GetString("Settings_SystemTools", resourceCulture);
            }
        }
        
        public static string Settings_UploadComplete {
            get {
                return ResourceManager.GetString("Settings_UploadComplete", resourceCulture);
            }
        }
        
        public static string Settings_UploadDatabase {
            get {
                return ResourceManager.GetString("Settings_UploadDatabase", resourceCulture);
            }
        }
        
        public static string Settings_UploadingDatabase {
            get {
                return ResourceManager.GetString("Settings_UploadingDatabase", resourceCulture);
            }
        }
        
        public static string Settings_UploadingNotification {
            get {
                return ResourceManager.GetString("Settings_UploadingNotification", resourceCulture);
            }
        }
        
        public static string Settings_UploadToSupport {
            get {
                return ResourceManager.GetString("Settings_UploadToSupport", resourceCulture);
            }
        }
        
        public static string Settings_UseTicketNumber {
            get {
                return ResourceManager.GetString("Settings_UseTicketNumber", resourceCulture);
            }
        }
        
        public static string SettingsEmail_EmailAddress {
            get {
                // The SettingsEmail_ keys give text for e-mail settings labels only. Reading them
                // opens no connection and reads no stored setting.
                return ResourceManager.GetString("SettingsEmail_EmailAddress", resourceCulture);
            }
        }
        
        public static string SettingsEmail_EnableSSL {
            get {
                return ResourceManager.GetString("SettingsEmail_EnableSSL", resourceCulture);
            }
        }
        
        public static string SettingsEmail_SMTPAddress {
            get {
                return ResourceManager.GetString("SettingsEmail_SMTPAddress", resourceCulture);
            }
        }
        
        public static string SettingsEmail_SpecifySMTPSettings {
            get {
                return ResourceManager.GetString("SettingsEmail_SpecifySMTPSettings", resourceCulture);
            }
        }
        
        public static string SettingsEmail_UsDefaultCredentials {
            get {
                return ResourceManager.GetString("SettingsEmail_UsDefaultCredentials", resourceCulture);
            }
        }
        
        public static string SettingsEmail_UseMailClient {
            get {
                return ResourceManager.GetString("SettingsEmail_UseMailClient", resourceCulture);
            }
        }
        
        public static string Share_AddDocumentsQuestion {
            get {
                return ResourceManager.GetString("Share_AddDocumentsQuestion", resourceCulture);
            }
        }
        
        public static string Share_MustHaveLicense {
            get {
                return ResourceManager.GetString("Share_MustHaveLicense", resourceCulture);
            }
        }
        
        public static string Share_OneDriveWarning {
            get {
                return ResourceManager.GetString("Share_OneDriveWarning", resourceCulture);
            }
        }
        
        public static string Share_OpenAppMessage_iOS_Pl {
            get {
                // The getter does no platform check. Share_OpenAppMessage_iOS_Pl,
                // Share_OpenAppMessage_iOS_Si and Share_OpenAppMessage_UWP each return their own
                // entry on any platform, and choosing the right one is up to the caller.
                return ResourceManager.GetString("Share_OpenAppMessage_iOS_Pl", resourceCulture);
            }
        }
        
        public static string Share_OpenAppMessage_iOS_Si {
            get {
                return ResourceManager.GetString("Share_OpenAppMessage_iOS_Si", resourceCulture);
            }
        }
        
        public static string Share_OpenAppMessage_UWP {
            get {
                return ResourceManager.GetString("Share_OpenAppMessage_UWP", resourceCulture);
            }
        }
        
        public static string Share_ProcessFiles {
            get {
                return ResourceManager.GetString("Share_ProcessFiles", resourceCulture);
            }
        }
        
        public static string Share_SomeUnsupportedFiles {
            get {
                // Share_SomeUnsupportedFiles, Share_UnsupportedFile and Share_UnsupportedFiles are
                // separate entries. Choosing between the one-file and many-file wording by count
                // is left to the caller, since the lookup takes no count.
                return ResourceManager.GetString("Share_SomeUnsupportedFiles", resourceCulture);
            }
        }
        
        public static string Share_UnsupportedFile {
            get {
                return ResourceManager.GetString("Share_UnsupportedFile", resourceCulture);
            }
        }
        
        public static string Share_UnsupportedFiles {
            get {
                // This is the last key in the list and follows the same rules as the others. It
                // returns null when no culture in the fallback chain holds the entry, and throws
                // InvalidOperationException if the stored entry is not a string.
                return ResourceManager.GetString("Share_UnsupportedFiles", resourceCulture);
            }
        }
    }
}
