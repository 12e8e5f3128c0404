namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {
        
        public static string EquipmentWizard_Address2 {
            get {
                return ResourceManager.GetString("EquipmentWizard_Address2", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Address3 {
            get {
                return ResourceManager.GetString("EquipmentWizard_Address3", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Address4 {
            get {
                return ResourceManager.GetString("EquipmentWizard_Address4", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Category {
            get {
                return ResourceManager.GetString("EquipmentWizard_Category", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_CreateInstallationOrder {
            get {
                return ResourceManager.GetString("EquipmentWizard_CreateInstallationOrder", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_EquipmentServes {
            get {
                return ResourceManager.GetString("EquipmentWizard_EquipmentServes", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_EquipmentType {
            get {
                return ResourceManager.GetString("EquipmentWizard_EquipmentType", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_GeneralTitle {
            get {
                return ResourceManager.GetString("EquipmentWizard_GeneralTitle", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_InstalledDate {
            get {
                return ResourceManager.GetString("EquipmentWizard_InstalledDate", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_InstalledStatus {
            get {
                return ResourceManager.GetString("EquipmentWizard_InstalledStatus", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Name {
            get {
                return ResourceManager.GetString("EquipmentWizard_Name", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_NewCustomerUsedError {
            get {
                return ResourceManager.GetString("EquipmentWizard_NewCustomerUsedError", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_NewStatus {
            get {
                return ResourceManager.GetString("EquipmentWizard_NewStatus", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_OwnEquipment {
            get {
                return ResourceManager.GetString("EquipmentWizard_OwnEquipment", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Placed {
            get {
                return ResourceManager.GetString("EquipmentWizard_Placed", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Postcode {
            get {
                return ResourceManager.GetString("EquipmentWizard_Postcode", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Preinstalled {
            get {
                return ResourceManager.GetString("EquipmentWizard_Preinstalled", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_SiteLocation {
            get {
                return ResourceManager.GetString("EquipmentWizard_SiteLocation", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Status {
            get {
                return ResourceManager.GetString("EquipmentWizard_Status", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_StreetNo {
            get {
                return ResourceManager.GetString("EquipmentWizard_StreetNo", resourceCulture);
            }
        }
        
        public static string EquipmentWizard_Town {
            get {
                return ResourceManager.GetString("EquipmentWizard_Town", resourceCulture);
            }
        }
        
        public static string Error_AuthenticationFailed {
            get {
                return ResourceManager.GetString("Error_AuthenticationFailed", resourceCulture);
            }
        }
        
        public static string Error_CanceledOperation {
            get {
                return ResourceManager.GetString("Error_CanceledOperation", resourceCulture);
            }
        }
        
        public static string Error_FTPError {
            get {
                return ResourceManager.GetString("Error_FTPError", resourceCulture);
            }
        }
        
        public static string Error_ServiceNotAvailable {
            get {
                return ResourceManager.GetString("Error_ServiceNotAvailable", resourceCulture);
            }
        }
        
        public static string Error_UnknownError {
            get {
                return ResourceManager.GetString("Error_UnknownError", resourceCulture);
            }
        }
        
        public static string Error_UnknownFatalError {
            get {
                return ResourceManager.GetString("Error_UnknownFatalError", resourceCulture);
            }
        }
        
        public static string Error_ZipFilesError {
            get {
                return ResourceManager.GetString("Error_ZipFilesError", resourceCulture);
            }
        }
        
        public static string ErrorDialog_IncludeDatabaseConfirmation {
            get {
                return ResourceManager.GetString("ErrorDialog_IncludeDatabaseConfirmation", resourceCulture);
            }
        }
        
        public static string ErrorDialog_IncludeDatabaseExplanation {
            get {
                return ResourceManager.GetString("ErrorDialog_IncludeDatabaseExplanation", resourceCulture);
            }
        }
        
        public static string ErrorReport_ErrorLog {
            get {
                return ResourceManager.GetString("ErrorReport_ErrorLog", resourceCulture);
            }
        }
        
        public static string ErrorReport_PleaseUpload {
            get {
                return ResourceManager.GetString("ErrorReport_PleaseUpload", resourceCulture);
            }
        }
        
        public static string ErrorReport_Sorry {
            get {
                return ResourceManager.GetString("ErrorReport_Sorry", resourceCulture);
            }
        }
        
        public static string ErrorReport_ViewErrorLog {
            get {
                return ResourceManager.GetString("ErrorReport_ViewErrorLog", resourceCulture);
            }
        }
        
        public static string ErrorSendingMail {
            get {
                return ResourceManager.GetString("ErrorSendingMail", resourceCulture);
            }
        }
        
        public static string EventListItem_Time {
            get {
                return ResourceManager.GetString("EventListItem_Time", resourceCulture);
            }
        }
        
        public static string EventListListOptions_Collapse {
            get {
                return ResourceManager.GetString("EventListListOptions_Collapse", resourceCulture);
            }
        }
        
        public static string EventNotification_Dismiss {
            get {
                return ResourceManager.GetString("EventNotification_Dismiss", resourceCulture);
            }
        }
        
        public static string EventNotification_Done {
            get {
                return ResourceManager.GetString("EventNotification_Done", resourceCulture);
            }
        }
        
        public static string EventNotification_Hour {
            get {
                return ResourceManager.GetString("EventNotification_Hour", resourceCulture);
            }
        }
        
        public static string EventNotification_Hours {
            get {
                return ResourceManager.GetString("EventNotification_Hours", resourceCulture);
            }
        }
        
        public static string EventNotification_Minutes {
            get {
                return ResourceManager.GetString("EventNotification_Minutes", resourceCulture);
            }
        }
        
        public static string EventNotification_OverdueTitle {
            get {
                return ResourceManager.GetString("EventNotification_OverdueTitle", resourceCulture);
            }
        }
        
        public static string EventNotification_Postpone {
            get {
                return ResourceManager.GetString("EventNotification_Postpone", resourceCulture);
            }
        }
        
        public static string EventNotification_WarningTitle {
            get {
                return ResourceManager.GetString("EventNotification_WarningTitle", resourceCulture);
            }
        }
        
        public static string events {
            get {
                return ResourceManager.GetString("events", resourceCulture);
            }
        }
        
        public static string EventsList_CustomHour {
            get {
                return ResourceManager.GetString("EventsList_CustomHour", resourceCulture);
            }
        }
        
        public static string EventsList_CustomMinutes {
            get {
                return ResourceManager.GetString("EventsList_CustomMinutes", resourceCulture);
            }
        }
        
        public static string EventsList_DismissalQuestion {
            get {
                return ResourceManager.GetString("EventsList_DismissalQuestion", resourceCulture);
            }
        }
        
        public static string EventsList_FullSyncRequired {
            get {
                return ResourceManager.GetString("EventsList_FullSyncRequired", resourceCulture);
            }
        }
        
        public static string EventsList_Hour {
            get {
                return ResourceManager.GetString("EventsList_Hour", resourceCulture);
            }
        }
        
        public static string EventsList_Minute {
            get {
                return ResourceManager.GetString("EventsList_Minute", resourceCulture);
            }
        }
        
        public static string EventsList_ReasonPickerTitle {
            get {
                return ResourceManager.GetString("EventsList_ReasonPickerTitle", resourceCulture);
            }
        }
        
        public static string EventsList_Refresh {
            get {
                return ResourceManager.GetString("EventsList_Refresh", resourceCulture);
            }
        }
        
        public static string EventsList_Status {
            get {
                return ResourceManager.GetString("EventsList_Status", resourceCulture);
            }
        }
        
        public static string EventsList_Template {
            get {
                return ResourceManager.GetString("EventsList_Template", resourceCulture);
            }
        }
        
        public static string EventsList_UpdateFailed {
            get {
                return ResourceManager.GetString("EventsList_UpdateFailed", resourceCulture);
            }
        }
        
        public static string EventsListItem_ContextMenu_Dismiss {
            get {
                return ResourceManager.GetString("EventsListItem_ContextMenu_Dismiss", resourceCulture);
            }
        }
        
        public static string EventsListItem_ContextMenu_Done {
            get {
                return ResourceManager.GetString("EventsListItem_ContextMenu_Done", resourceCulture);
            }
        }
        
        public static string EventsListItem_ContextMenu_EditDate {
            get {
                return ResourceManager.GetString("EventsListItem_ContextMenu_EditDate", resourceCulture);
            }
        }
        
        public static string EventsListItem_ContextMenu_GoToOrder {
            get {
                return ResourceManager.GetString("EventsListItem_ContextMenu_GoToOrder", resourceCulture);
            }
        }
        
        public static string EventsListItem_ContextMenu_ViewDescription {
            get {
                return ResourceManager.GetString("EventsListItem_ContextMenu_ViewDescription", resourceCulture);
            }
        }
        
        public static string EventsListListOptions_GroupByTitle {
            get {
                return ResourceManager.GetString("EventsListListOptions_GroupByTitle", resourceCulture);
            }
        }
        
        public static string EventsListListOptions_ShowDismissed {
            get {
                return ResourceManager.GetString("EventsListListOptions_ShowDismissed", resourceCulture);
            }
        }
        
        public static string EventsListListOptions_ShowDone {
            get {
                return ResourceManager.GetString("EventsListListOptions_ShowDone", resourceCulture);
            }
        }
        
        public static string EventstListOptions_Collapse {
            get {
                return ResourceManager.GetString("EventstListOptions_Collapse", resourceCulture);
            }
        }
        
        public static string ExternalDataViewer_SelectApp {
            get {
                return ResourceManager.GetString("ExternalDataViewer_SelectApp", resourceCulture);
            }
        }
        
        public static string FinalizeWizardStep_CreateConfirmationOnNextSync {
            get {
                return ResourceManager.GetString("FinalizeWizardStep_CreateConfirmationOnNextSync", resourceCulture);
            }
        }
        
        public static string FinalizeWizardStep_Exclude {
            get {
                return ResourceManager.GetString("FinalizeWizardStep_Exclude", resourceCulture);
            }
        }
        
        public static string FinalizeWizardStep_FreeOrder {
            get {
                return ResourceManager.GetString("FinalizeWizardStep_FreeOrder", resourceCulture);
            }
        }
        
        public static string FinalizeWizardStep_PlanAtOffice {
            get {
                return ResourceManager.GetString("FinalizeWizardStep_PlanAtOffice", resourceCulture);
            }
        }
        
        public static string Finish_Date {
            get {
                return ResourceManager.GetString("Finish_Date", resourceCulture);
            }
        }
        
        public static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        public static string FinishOrder_ButtonText {
            get {
                return ResourceManager.GetString("FinishOrder_ButtonText", resourceCulture);
            }
        }
        
        public static string FinishOrder_FinishDate {
            get {
                return ResourceManager.GetString("FinishOrder_FinishDate", resourceCulture);
            }
        }
        
        public static string FinishOrder_Now {
            get {
                return ResourceManager.GetString("FinishOrder_Now", resourceCulture);
            }
        }
        
        public static string FinishOrder_Other {
            get {
                return ResourceManager.GetString("FinishOrder_Other", resourceCulture);
            }
        }
        
        public static string FinishOrder_Planned {
            get {
                return ResourceManager.GetString("FinishOrder_Planned", resourceCulture);
            }
        }
        
        public static string FinishOrder_ReasonForRepair {
            get {
                return ResourceManager.GetString("FinishOrder_ReasonForRepair", resourceCulture);
            }
        }
        
        public static string FinishOrder_SetOrderActive {
            get {
                return ResourceManager.GetString("FinishOrder_SetOrderActive", resourceCulture);
            }
        }
        
        public static string FinishOrder_Title {
            get {
                return ResourceManager.GetString("FinishOrder_Title", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_DeclarationOfConformityEmpty {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_DeclarationOfConformityEmpty", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_HoursAndCostsWithZeroAmount {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_HoursAndCostsWithZeroAmount", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_MaterialWithZeroAmount {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_MaterialWithZeroAmount", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_MissingCustomerSignature {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_MissingCustomerSignature", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_MissingUserSignature {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_MissingUserSignature", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_NoChecklists {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_NoChecklists", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_NoHoursAndCostsOnOrder {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_NoHoursAndCostsOnOrder", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_NoMaterialsOnOrder {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_NoMaterialsOnOrder", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_NotFinishedAppointments {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_NotFinishedAppointments", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_ParticipantsNotFinished {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_ParticipantsNotFinished", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_PurchaseOrderNotReceived {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_PurchaseOrderNotReceived", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_ServiceTasksNotCompleted {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_ServiceTasksNotCompleted", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_TimersRunning {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_TimersRunning", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_UnfinishedChecklists {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_UnfinishedChecklists", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_UnfinishedMaterialRegistrations {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_UnfinishedMaterialRegistrations", resourceCulture);
            }
        }
        
        public static string FinishOrder_Validation_WorkingTimerNotRunning {
            get {
                return ResourceManager.GetString("FinishOrder_Validation_WorkingTimerNotRunning", resourceCulture);
            }
        }
        
        public static string FtpConnectionFailMessage_NoResponse {
            get {
                return ResourceManager.GetString("FtpConnectionFailMessage_NoResponse", resourceCulture);
            }
        }
        
        public static string FtpConnectionFailMessage_UnknownCredentials {
            get {
                return ResourceManager.GetString("FtpConnectionFailMessage_UnknownCredentials", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string General_None {
            get {
                return ResourceManager.GetString("General_None", resourceCulture);
            }
        }
        
        public static string GpsPosition_Latitude {
            get {
                return ResourceManager.GetString("GpsPosition_Latitude", resourceCulture);
            }
        }
        
        public static string GpsPosition_Longitude {
            get {
                return ResourceManager.GetString("GpsPosition_Longitude", resourceCulture);
            }
        }
        
        public static string GpsPosition_Title {
            get {
                return ResourceManager.GetString("GpsPosition_Title", resourceCulture);
            }
        }
        
        public static string GpsPosition_UseLastPosition {
            get {
                return ResourceManager.GetString("GpsPosition_UseLastPosition", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string GroupBy {
            get {
                return ResourceManager.GetString("GroupBy", resourceCulture);
            }
        }
        
        public static string Groupings_DefaultValue {
            get {
                return ResourceManager.GetString("Groupings_DefaultValue", resourceCulture);
            }
        }
        
        public static string Groupings_DefaultValues {
            get {
                return ResourceManager.GetString("Groupings_DefaultValues", resourceCulture);
            }
        }
        
        public static string Groupings_Dependency {
            get {
                return ResourceManager.GetString("Groupings_Dependency", resourceCulture);
            }
        }
        
        public static string Groupings_FixedPrice {
            get {
                return ResourceManager.GetString("Groupings_FixedPrice", resourceCulture);
            }
        }
        
        public static string Groupings_Grouping1 {
            get {
                return ResourceManager.GetString("Groupings_Grouping1", resourceCulture);
            }
        }
        
        public static string Groupings_Grouping2 {
            get {
                return ResourceManager.GetString("Groupings_Grouping2", resourceCulture);
            }
        }
        
        public static string Groupings_Grouping3 {
            get {
                return ResourceManager.GetString("Groupings_Grouping3", resourceCulture);
            }
        }
        
        public static string Groupings_Groupings {
            get {
                return ResourceManager.GetString("Groupings_Groupings", resourceCulture);
            }
        }
        
        public static string Groupings_ListValues {
            get {
                return ResourceManager.GetString("Groupings_ListValues", resourceCulture);
            }
        }
        
        public static string Groupings_Value {
            get {
                return ResourceManager.GetString("Groupings_Value", resourceCulture);
            }
        }
        
        public static string Groupings_ValuesAreRequired {
            get {
                return ResourceManager.GetString("Groupings_ValuesAreRequired", resourceCulture);
            }
        }
        
        public static string Handyman_Title {
            get {
                return ResourceManager.GetString("Handyman_Title", resourceCulture);
            }
        }
        
        public static string HighPriority {
            get {
                return ResourceManager.GetString("HighPriority", resourceCulture);
            }
        }
        
        public static string Holiday {
            get {
                return ResourceManager.GetString("Holiday", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Calculate {
            get {
                return ResourceManager.GetString("HoursAndCost_Calculate", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CalculateDistance {
            get {
                return ResourceManager.GetString("HoursAndCost_CalculateDistance", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CalculateToastMessage {
            get {
                return ResourceManager.GetString("HoursAndCost_CalculateToastMessage", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Comment {
            get {
                return ResourceManager.GetString("HoursAndCost_Comment", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CostElement {
            get {
                return ResourceManager.GetString("HoursAndCost_CostElement", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CostElementId {
            get {
                return ResourceManager.GetString("HoursAndCost_CostElementId", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CostElementName {
            get {
                return ResourceManager.GetString("HoursAndCost_CostElementName", resourceCulture);
            }
        }
        
        public static string HoursAndCost_CreateOrderDescription {
            get {
                return ResourceManager.GetString("HoursAndCost_CreateOrderDescription", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Date {
            get {
                return ResourceManager.GetString("HoursAndCost_Date", resourceCulture);
            }
        }
        
        public static string HoursAndCost_DescriptionCreatedToastMessage {
            get {
                return ResourceManager.GetString("HoursAndCost_DescriptionCreatedToastMessage", resourceCulture);
            }
        }
        
        public static string HoursAndCost_DifferentEmplyeeWarning {
            get {
                return ResourceManager.GetString("HoursAndCost_DifferentEmplyeeWarning", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Distance {
            get {
                return ResourceManager.GetString("HoursAndCost_Distance", resourceCulture);
            }
        }
        
        public static string HoursAndCost_DistanceKilometres {
            get {
                return ResourceManager.GetString("HoursAndCost_DistanceKilometres", resourceCulture);
            }
        }
        
        public static string HoursAndCost_DistanceMiles {
            get {
                return ResourceManager.GetString("HoursAndCost_DistanceMiles", resourceCulture);
            }
        }
        
        public static string HoursAndCost_DriversLog {
            get {
                return ResourceManager.GetString("HoursAndCost_DriversLog", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Duration {
            get {
                return ResourceManager.GetString("HoursAndCost_Duration", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Earliest {
            get {
                return ResourceManager.GetString("HoursAndCost_Earliest", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Employee {
            get {
                return ResourceManager.GetString("HoursAndCost_Employee", resourceCulture);
            }
        }
        
        public static string HoursAndCost_EmployeeId {
            get {
                return ResourceManager.GetString("HoursAndCost_EmployeeId", resourceCulture);
            }
        }
        
        public static string HoursAndCost_EmployeeName {
            get {
                return ResourceManager.GetString("HoursAndCost_EmployeeName", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Employees {
            get {
                return ResourceManager.GetString("HoursAndCost_Employees", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerDay {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerDay", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerDayToday {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerDayToday", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerMonth {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerMonth", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerMonthThisMonth {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerMonthThisMonth", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerWeek {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerWeek", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxQuantityPerWeekThisWeek {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxQuantityPerWeekThisWeek", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxTimesPerDay {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxTimesPerDay", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MaxTimesPerDayToday {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MaxTimesPerDayToday", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Error_MoreThan24Hours {
            get {
                return ResourceManager.GetString("HoursAndCost_Error_MoreThan24Hours", resourceCulture);
            }
        }
        
        public static string HoursAndCost_ExternalVoucherExists {
            get {
                return ResourceManager.GetString("HoursAndCost_ExternalVoucherExists", resourceCulture);
            }
        }
        
        public static string HoursAndCost_GetGpsCoordinates {
            get {
                return ResourceManager.GetString("HoursAndCost_GetGpsCoordinates", resourceCulture);
            }
        }
        
        public static string HoursAndCost_IncomeCategory {
            get {
                return ResourceManager.GetString("HoursAndCost_IncomeCategory", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Info {
            get {
                return ResourceManager.GetString("HoursAndCost_Info", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Latest {
            get {
                return ResourceManager.GetString("HoursAndCost_Latest", resourceCulture);
            }
        }
        
        public static string HoursAndCost_OfficeAddress {
            get {
                return ResourceManager.GetString("HoursAndCost_OfficeAddress", resourceCulture);
            }
        }
        
        public static string HoursAndCost_OtherCosts {
            get {
                return ResourceManager.GetString("HoursAndCost_OtherCosts", resourceCulture);
            }
        }
        
        public static string HoursAndCost_Rate {
            get {
                return ResourceManager.GetString("HoursAndCost_Rate", resourceCulture);
            }
        }
        
        public static string HoursAndCost_ReadingStart {
            get {
                return ResourceManager.GetString("HoursAndCost_ReadingStart", resourceCulture);
            }
        }
        
        public static string HoursAndCost_ReadingStop {
            get {
                return ResourceManager.GetString("HoursAndCost_ReadingStop", resourceCulture);
            }
        }
        
        public static string HoursAndCost_RecordAddedStatus {
            get {
                return ResourceManager.GetString("HoursAndCost_RecordAddedStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCost_SelectOrder {
            get {
                return ResourceManager.GetString("HoursAndCost_SelectOrder", resourceCulture);
            }
        }
        
        public static string HoursAndCost_TravelTime {
            get {
                return ResourceManager.GetString("HoursAndCost_TravelTime", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_AddNew {
            get {
                return ResourceManager.GetString("HoursAndCostList_AddNew", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_DisplayEntriesWith0Quantity {
            get {
                return ResourceManager.GetString("HoursAndCostList_DisplayEntriesWith0Quantity", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_DisplayNotMovedOnly {
            get {
                return ResourceManager.GetString("HoursAndCostList_DisplayNotMovedOnly", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_Group_Order {
            get {
                return ResourceManager.GetString("HoursAndCostList_Group_Order", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_Group_Quote {
            get {
                return ResourceManager.GetString("HoursAndCostList_Group_Quote", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_HideMovedEntries {
            get {
                return ResourceManager.GetString("HoursAndCostList_HideMovedEntries", resourceCulture);
            }
        }
        
        public static string HoursAndCostList_HoursSummary {
            get {
                return ResourceManager.GetString("HoursAndCostList_HoursSummary", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_EstimatedHoursStatus {
            get {
                return ResourceManager.GetString("HoursAndCosts_EstimatedHoursStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_HoursStatus {
            get {
                return ResourceManager.GetString("HoursAndCosts_HoursStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_Info_Entry_Pl {
            get {
                return ResourceManager.GetString("HoursAndCosts_Info_Entry_Pl", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_Info_Entry_Si {
            get {
                return ResourceManager.GetString("HoursAndCosts_Info_Entry_Si", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_KilometersStatus {
            get {
                return ResourceManager.GetString("HoursAndCosts_KilometersStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_MilesStatus {
            get {
                return ResourceManager.GetString("HoursAndCosts_MilesStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_Summary {
            get {
                return ResourceManager.GetString("HoursAndCosts_Summary", resourceCulture);
            }
        }
        
        public static string HoursAndCosts_UsersTotalHoursStatus {
            get {
                return ResourceManager.GetString("HoursAndCosts_UsersTotalHoursStatus", resourceCulture);
            }
        }
        
        public static string HoursAndCostSearch_AllCostElements {
            get {
                return ResourceManager.GetString("HoursAndCostSearch_AllCostElements", resourceCulture);
            }
        }
        
        public static string HoursAndCostSearch_AllIncomeCategories {
            get {
                return ResourceManager.GetString("HoursAndCostSearch_AllIncomeCategories", resourceCulture);
            }
        }
        
        public static string HoursAndCostSearch_AllParticipants {
            get {
                return ResourceManager.GetString("HoursAndCostSearch_AllParticipants", resourceCulture);
            }
        }
        
        public static string importCircuitListFromServer {
            get {
                return ResourceManager.GetString("importCircuitListFromServer", resourceCulture);
            }
        }
        
        public static string InstallationDetails_EquipmentCommentListItem_ItemNamePlural {
            get {
                return ResourceManager.GetString("InstallationDetails_EquipmentCommentListItem_ItemNamePlural", resourceCulture);
            }
        }
        
        public static string InstallationDetails_EquipmentCommentListItem_ItemNameSingular {
            get {
                return ResourceManager.GetString("InstallationDetails_EquipmentCommentListItem_ItemNameSingular", resourceCulture);
            }
        }
        
        public static string InstallationDetails_Title {
            get {
                return ResourceManager.GetString("InstallationDetails_Title", resourceCulture);
            }
        }
        
        public static string InstallationList_NotAvailable {
            get {
                return ResourceManager.GetString("InstallationList_NotAvailable", resourceCulture);
            }
        }
        
        public static string InstallationList_Sorting_Address {
            get {
                return ResourceManager.GetString("InstallationList_Sorting_Address", resourceCulture);
            }
        }
        
        public static string InstallationList_Sorting_Customer {
            get {
                return ResourceManager.GetString("InstallationList_Sorting_Customer", resourceCulture);
            }
        }
        
        public static string InstallationList_Sorting_Name {
            get {
                return ResourceManager.GetString("InstallationList_Sorting_Name", resourceCulture);
            }
        }
        
        public static string InstallationListSearch_Button_All {
            get {
                return ResourceManager.GetString("InstallationListSearch_Button_All", resourceCulture);
            }
        }
        
        public static string InstallationListSearch_Button_Id {
            get {
                return ResourceManager.GetString("InstallationListSearch_Button_Id", resourceCulture);
            }
        }
        
        public static string InstallationListSearch_Button_Name {
            get {
                return ResourceManager.GetString("InstallationListSearch_Button_Name", resourceCulture);
            }
        }
        
        public static string InstallationListSearch_Button_SerialNo {
            get {
                return ResourceManager.GetString("InstallationListSearch_Button_SerialNo", resourceCulture);
            }
        }
        
        public static string InstallationTab_Equipment {
            get {
                return ResourceManager.GetString("InstallationTab_Equipment", resourceCulture);
            }
        }
        
        public static string InstallationTab_Notes {
            get {
                return ResourceManager.GetString("InstallationTab_Notes", resourceCulture);
            }
        }
        
        public static string Installed {
            get {
                return ResourceManager.GetString("Installed", resourceCulture);
            }
        }
        
        public static string Instructions_CantOpenUri {
            get {
                return ResourceManager.GetString("Instructions_CantOpenUri", resourceCulture);
            }
        }
        
        public static string InvoiceType_FixedPrice {
            get {
                return ResourceManager.GetString("InvoiceType_FixedPrice", resourceCulture);
            }
        }
        
        public static string InvoiceType_OnAccount {
            get {
                return ResourceManager.GetString("InvoiceType_OnAccount", resourceCulture);
            }
        }
    }
}
