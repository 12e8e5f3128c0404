namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {

        public static string Circuitlist_MeterNo {
            get {
                return ResourceManager.GetString("Circuitlist_MeterNo", resourceCulture);
            }
        }
        
        public static string Circuitlist_mm2 {
            get {
                return ResourceManager.GetString("Circuitlist_mm2", resourceCulture);
            }
        }
        
        public static string Circuitlist_NewInstallation {
            get {
                return ResourceManager.GetString("Circuitlist_NewInstallation", resourceCulture);
            }
        }
        
        public static string Circuitlist_Protection {
            get {
                return ResourceManager.GetString("Circuitlist_Protection", resourceCulture);
            }
        }
        
        public static string Circuitlist_ProtectionCharacteristic {
            get {
                return ResourceManager.GetString("Circuitlist_ProtectionCharacteristic", resourceCulture);
            }
        }
        
        public static string Circuitlist_RatedCurrent {
            get {
                return ResourceManager.GetString("Circuitlist_RatedCurrent", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod_AHidden {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod_AHidden", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod_COpen {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod_COpen", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod_DGround {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod_DGround", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod_Equipment {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod_Equipment", resourceCulture);
            }
        }
        
        public static string Circuitlist_RefInstMethod_FAir {
            get {
                return ResourceManager.GetString("Circuitlist_RefInstMethod_FAir", resourceCulture);
            }
        }
        
        public static string Circuitlist_Size {
            get {
                return ResourceManager.GetString("Circuitlist_Size", resourceCulture);
            }
        }
        
        public static string Circuitlist_Specified {
            get {
                return ResourceManager.GetString("Circuitlist_Specified", resourceCulture);
            }
        }
        
        public static string Circuitlist_SystemVoltage {
            get {
                return ResourceManager.GetString("Circuitlist_SystemVoltage", resourceCulture);
            }
        }
        
        public static string Circuitlist_SystemVoltage_V {
            get {
                return ResourceManager.GetString("Circuitlist_SystemVoltage_V", resourceCulture);
            }
        }
        
        public static string Circuitlist_TerminalStripNo_Title {
            get {
                return ResourceManager.GetString("Circuitlist_TerminalStripNo_Title", resourceCulture);
            }
        }
        
        public static string CircuitList_Title {
            get {
                return ResourceManager.GetString("CircuitList_Title", resourceCulture);
            }
        }
        
        public static string Circuitlist_Type {
            get {
                return ResourceManager.GetString("Circuitlist_Type", resourceCulture);
            }
        }
        
        public static string CircuitlistDistribution_Title {
            get {
                return ResourceManager.GetString("CircuitlistDistribution_Title", resourceCulture);
            }
        }
        
        public static string CircuitListReport_Breaker {
            get {
                return ResourceManager.GetString("CircuitListReport_Breaker", resourceCulture);
            }
        }
        
        public static string CircuitListReport_InstallationNotice {
            get {
                return ResourceManager.GetString("CircuitListReport_InstallationNotice", resourceCulture);
            }
        }
        
        public static string CircuitlistReport_InstallMethod {
            get {
                return ResourceManager.GetString("CircuitlistReport_InstallMethod", resourceCulture);
            }
        }
        
        public static string CircuitListReport_Ka {
            get {
                return ResourceManager.GetString("CircuitListReport_Ka", resourceCulture);
            }
        }
        
        public static string CircuitlistReport_Length {
            get {
                return ResourceManager.GetString("CircuitlistReport_Length", resourceCulture);
            }
        }
        
        public static string CircuitListReport_ShortCircuitValues {
            get {
                return ResourceManager.GetString("CircuitListReport_ShortCircuitValues", resourceCulture);
            }
        }
        
        public static string CircuitListReport_SiteData {
            get {
                return ResourceManager.GetString("CircuitListReport_SiteData", resourceCulture);
            }
        }
        
        public static string CircuitListReport_SystemVoltagePerFrequency {
            get {
                return ResourceManager.GetString("CircuitListReport_SystemVoltagePerFrequency", resourceCulture);
            }
        }
        
        public static string CircuitlistReport_TerminalStripNumber {
            get {
                return ResourceManager.GetString("CircuitlistReport_TerminalStripNumber", resourceCulture);
            }
        }
        
        public static string ClearGrouping {
            get {
                return ResourceManager.GetString("ClearGrouping", resourceCulture);
            }
        }
        
        public static string Common_ActiveOrder {
            get {
                return ResourceManager.GetString("Common_ActiveOrder", resourceCulture);
            }
        }
        
        public static string Common_Add {
            get {
                return ResourceManager.GetString("Common_Add", resourceCulture);
            }
        }
        
        public static string Common_AddHours {
            get {
                return ResourceManager.GetString("Common_AddHours", resourceCulture);
            }
        }
        
        public static string Common_AddToFavorites {
            get {
                return ResourceManager.GetString("Common_AddToFavorites", resourceCulture);
            }
        }
        
        public static string Common_AddToOrder {
            get {
                return ResourceManager.GetString("Common_AddToOrder", resourceCulture);
            }
        }
        
        public static string Common_Amount {
            get {
                return ResourceManager.GetString("Common_Amount", resourceCulture);
            }
        }
        
        public static string Common_Back {
            get {
                return ResourceManager.GetString("Common_Back", resourceCulture);
            }
        }
        
        public static string Common_Calculated_Unit {
            get {
                return ResourceManager.GetString("Common_Calculated_Unit", resourceCulture);
            }
        }
        
        public static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        public static string Common_Categories {
            get {
                return ResourceManager.GetString("Common_Categories", resourceCulture);
            }
        }
        
        public static string Common_Category {
            get {
                return ResourceManager.GetString("Common_Category", resourceCulture);
            }
        }
        
        public static string Common_ChooseForSharing {
            get {
                return ResourceManager.GetString("Common_ChooseForSharing", resourceCulture);
            }
        }
        
        public static string Common_CircuitList {
            get {
                return ResourceManager.GetString("Common_CircuitList", resourceCulture);
            }
        }
        
        public static string Common_Close {
            get {
                return ResourceManager.GetString("Common_Close", resourceCulture);
            }
        }
        
        public static string Common_Confirm {
            get {
                return ResourceManager.GetString("Common_Confirm", resourceCulture);
            }
        }
        
        public static string Common_Connections {
            get {
                return ResourceManager.GetString("Common_Connections", resourceCulture);
            }
        }
        
        public static string Common_Copy {
            get {
                return ResourceManager.GetString("Common_Copy", resourceCulture);
            }
        }
        
        public static string Common_Customers {
            get {
                return ResourceManager.GetString("Common_Customers", resourceCulture);
            }
        }
        
        public static string Common_Date {
            get {
                return ResourceManager.GetString("Common_Date", resourceCulture);
            }
        }
        
        public static string Common_Date_Null {
            get {
                return ResourceManager.GetString("Common_Date_Null", resourceCulture);
            }
        }
        
        public static string Common_DateAndTimeSelectorTitle {
            get {
                return ResourceManager.GetString("Common_DateAndTimeSelectorTitle", resourceCulture);
            }
        }
        
        public static string Common_DateSelectorTitle {
            get {
                return ResourceManager.GetString("Common_DateSelectorTitle", resourceCulture);
            }
        }
        
        public static string Common_Day {
            get {
                return ResourceManager.GetString("Common_Day", resourceCulture);
            }
        }
        
        public static string Common_Days {
            get {
                return ResourceManager.GetString("Common_Days", resourceCulture);
            }
        }
        
        public static string Common_Discard {
            get {
                return ResourceManager.GetString("Common_Discard", resourceCulture);
            }
        }
        
        public static string Common_DiscardOption {
            get {
                return ResourceManager.GetString("Common_DiscardOption", resourceCulture);
            }
        }
        
        public static string Common_DontAskAgain {
            get {
                return ResourceManager.GetString("Common_DontAskAgain", resourceCulture);
            }
        }
        
        public static string Common_Edit {
            get {
                return ResourceManager.GetString("Common_Edit", resourceCulture);
            }
        }
        
        public static string Common_EditProperties {
            get {
                return ResourceManager.GetString("Common_EditProperties", resourceCulture);
            }
        }
        
        public static string Common_Equipment {
            get {
                return ResourceManager.GetString("Common_Equipment", resourceCulture);
            }
        }
        
        public static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        public static string Common_FilterSettings {
            get {
                return ResourceManager.GetString("Common_FilterSettings", resourceCulture);
            }
        }
        
        public static string Common_Finish {
            get {
                return ResourceManager.GetString("Common_Finish", resourceCulture);
            }
        }
        
        public static string Common_From {
            get {
                return ResourceManager.GetString("Common_From", resourceCulture);
            }
        }
        
        public static string Common_Header_Article_Pl {
            get {
                return ResourceManager.GetString("Common_Header_Article_Pl", resourceCulture);
            }
        }
        
        public static string Common_Header_Article_Si {
            get {
                return ResourceManager.GetString("Common_Header_Article_Si", resourceCulture);
            }
        }
        
        public static string Common_Header_selected {
            get {
                return ResourceManager.GetString("Common_Header_selected", resourceCulture);
            }
        }
        
        public static string Common_Hour {
            get {
                return ResourceManager.GetString("Common_Hour", resourceCulture);
            }
        }
        
        public static string Common_Hour_Pl {
            get {
                return ResourceManager.GetString("Common_Hour_Pl", resourceCulture);
            }
        }
        
        public static string Common_Hour_Si {
            get {
                return ResourceManager.GetString("Common_Hour_Si", resourceCulture);
            }
        }
        
        public static string Common_HoursAndCosts {
            get {
                return ResourceManager.GetString("Common_HoursAndCosts", resourceCulture);
            }
        }
        
        public static string Common_Info {
            get {
                return ResourceManager.GetString("Common_Info", resourceCulture);
            }
        }
        
        public static string Common_Information {
            get {
                return ResourceManager.GetString("Common_Information", resourceCulture);
            }
        }
        
        public static string Common_Installation {
            get {
                return ResourceManager.GetString("Common_Installation", resourceCulture);
            }
        }
        
        public static string Common_InstallationOrder {
            get {
                return ResourceManager.GetString("Common_InstallationOrder", resourceCulture);
            }
        }
        
        public static string Common_InstallationQuote {
            get {
                return ResourceManager.GetString("Common_InstallationQuote", resourceCulture);
            }
        }
        
        public static string Common_Kilometres {
            get {
                return ResourceManager.GetString("Common_Kilometres", resourceCulture);
            }
        }
        
        public static string Common_Km {
            get {
                return ResourceManager.GetString("Common_Km", resourceCulture);
            }
        }
        
        public static string Common_LastUsed {
            get {
                return ResourceManager.GetString("Common_LastUsed", resourceCulture);
            }
        }
        
        public static string Common_ListOptions {
            get {
                return ResourceManager.GetString("Common_ListOptions", resourceCulture);
            }
        }
        
        public static string Common_MaterialsAndStore {
            get {
                return ResourceManager.GetString("Common_MaterialsAndStore", resourceCulture);
            }
        }
        
        public static string Common_Maximum {
            get {
                return ResourceManager.GetString("Common_Maximum", resourceCulture);
            }
        }
        
        public static string Common_Miles {
            get {
                return ResourceManager.GetString("Common_Miles", resourceCulture);
            }
        }
        
        public static string Common_Minimum {
            get {
                return ResourceManager.GetString("Common_Minimum", resourceCulture);
            }
        }
        
        public static string Common_Minute {
            get {
                return ResourceManager.GetString("Common_Minute", resourceCulture);
            }
        }
        
        public static string Common_Minute_Pl {
            get {
                return ResourceManager.GetString("Common_Minute_Pl", resourceCulture);
            }
        }
        
        public static string Common_Minute_Si {
            get {
                return ResourceManager.GetString("Common_Minute_Si", resourceCulture);
            }
        }
        
        public static string Common_Month {
            get {
                return ResourceManager.GetString("Common_Month", resourceCulture);
            }
        }
        
        public static string Common_NewDocument {
            get {
                return ResourceManager.GetString("Common_NewDocument", resourceCulture);
            }
        }
        
        public static string Common_NotSpecified {
            get {
                return ResourceManager.GetString("Common_NotSpecified", resourceCulture);
            }
        }
        
        public static string Common_Now {
            get {
                return ResourceManager.GetString("Common_Now", resourceCulture);
            }
        }
        
        public static string Common_OK {
            get {
                return ResourceManager.GetString("Common_OK", resourceCulture);
            }
        }
        
        public static string Common_OkAndClose {
            get {
                return ResourceManager.GetString("Common_OkAndClose", resourceCulture);
            }
        }
        
        public static string Common_OptionNone {
            get {
                return ResourceManager.GetString("Common_OptionNone", resourceCulture);
            }
        }
        
        public static string Common_OptionRoot {
            get {
                return ResourceManager.GetString("Common_OptionRoot", resourceCulture);
            }
        }
        
        public static string Common_Order {
            get {
                return ResourceManager.GetString("Common_Order", resourceCulture);
            }
        }
        
        public static string Common_Participants {
            get {
                return ResourceManager.GetString("Common_Participants", resourceCulture);
            }
        }
        
        public static string Common_Picture {
            get {
                return ResourceManager.GetString("Common_Picture", resourceCulture);
            }
        }
        
        public static string Common_Preview {
            get {
                return ResourceManager.GetString("Common_Preview", resourceCulture);
            }
        }
        
        public static string Common_Quantity {
            get {
                return ResourceManager.GetString("Common_Quantity", resourceCulture);
            }
        }
        
        public static string Common_QuantityShort {
            get {
                return ResourceManager.GetString("Common_QuantityShort", resourceCulture);
            }
        }
        
        public static string Common_Refresh {
            get {
                return ResourceManager.GetString("Common_Refresh", resourceCulture);
            }
        }
        
        public static string Common_RemindMeLater {
            get {
                return ResourceManager.GetString("Common_RemindMeLater", resourceCulture);
            }
        }
        
        public static string Common_RemoveFromFavorites {
            get {
                return ResourceManager.GetString("Common_RemoveFromFavorites", resourceCulture);
            }
        }
        
        public static string Common_RepairOrder {
            get {
                return ResourceManager.GetString("Common_RepairOrder", resourceCulture);
            }
        }
        
        public static string Common_RepairQuote {
            get {
                return ResourceManager.GetString("Common_RepairQuote", resourceCulture);
            }
        }
        
        public static string Common_Report {
            get {
                return ResourceManager.GetString("Common_Report", resourceCulture);
            }
        }
        
        public static string Common_ResponseTime {
            get {
                return ResourceManager.GetString("Common_ResponseTime", resourceCulture);
            }
        }
        
        public static string Common_Return {
            get {
                return ResourceManager.GetString("Common_Return", resourceCulture);
            }
        }
        
        public static string Common_Save {
            get {
                return ResourceManager.GetString("Common_Save", resourceCulture);
            }
        }
        
        public static string Common_Search_All {
            get {
                return ResourceManager.GetString("Common_Search_All", resourceCulture);
            }
        }
        
        public static string Common_Search_Favourites {
            get {
                return ResourceManager.GetString("Common_Search_Favourites", resourceCulture);
            }
        }
        
        public static string Common_Search_MostUsed {
            get {
                return ResourceManager.GetString("Common_Search_MostUsed", resourceCulture);
            }
        }
        
        public static string Common_Send {
            get {
                return ResourceManager.GetString("Common_Send", resourceCulture);
            }
        }
        
        public static string Common_Settings {
            get {
                return ResourceManager.GetString("Common_Settings", resourceCulture);
            }
        }
        
        public static string Common_Share {
            get {
                return ResourceManager.GetString("Common_Share", resourceCulture);
            }
        }
        
        public static string Common_SinceLastUpdate {
            get {
                return ResourceManager.GetString("Common_SinceLastUpdate", resourceCulture);
            }
        }
        
        public static string Common_Sorry {
            get {
                return ResourceManager.GetString("Common_Sorry", resourceCulture);
            }
        }
        
        public static string Common_Start {
            get {
                return ResourceManager.GetString("Common_Start", resourceCulture);
            }
        }
        
        public static string Common_StatusLastUpdate {
            get {
                return ResourceManager.GetString("Common_StatusLastUpdate", resourceCulture);
            }
        }
        
        public static string Common_Stop {
            get {
                return ResourceManager.GetString("Common_Stop", resourceCulture);
            }
        }
        
        public static string Common_Time {
            get {
                return ResourceManager.GetString("Common_Time", resourceCulture);
            }
        }
        
        public static string Common_Title_Comment {
            get {
                return ResourceManager.GetString("Common_Title_Comment", resourceCulture);
            }
        }
        
        public static string Common_Title_Name {
            get {
                return ResourceManager.GetString("Common_Title_Name", resourceCulture);
            }
        }
        
        public static string Common_To {
            get {
                return ResourceManager.GetString("Common_To", resourceCulture);
            }
        }
        
        public static string Common_Today {
            get {
                return ResourceManager.GetString("Common_Today", resourceCulture);
            }
        }
        
        public static string Common_Tomorrow {
            get {
                return ResourceManager.GetString("Common_Tomorrow", resourceCulture);
            }
        }
        
        public static string Common_Total {
            get {
                return ResourceManager.GetString("Common_Total", resourceCulture);
            }
        }
        
        public static string Common_UnitOfMeasure_EA {
            get {
                return ResourceManager.GetString("Common_UnitOfMeasure_EA", resourceCulture);
            }
        }
        
        public static string Common_Upload {
            get {
                return ResourceManager.GetString("Common_Upload", resourceCulture);
            }
        }
        
        public static string Common_Validations_CharacterLimit_Exceeded {
            get {
                return ResourceManager.GetString("Common_Validations_CharacterLimit_Exceeded", resourceCulture);
            }
        }
        
        public static string Common_Validations_NameRequired {
            get {
                return ResourceManager.GetString("Common_Validations_NameRequired", resourceCulture);
            }
        }
        
        public static string Common_View {
            get {
                return ResourceManager.GetString("Common_View", resourceCulture);
            }
        }
        
        public static string Common_WebServiceError {
            get {
                return ResourceManager.GetString("Common_WebServiceError", resourceCulture);
            }
        }
        
        public static string Common_Week {
            get {
                return ResourceManager.GetString("Common_Week", resourceCulture);
            }
        }
        
        public static string Common_WeekFormat {
            get {
                return ResourceManager.GetString("Common_WeekFormat", resourceCulture);
            }
        }
        
        public static string Common_Weeks {
            get {
                return ResourceManager.GetString("Common_Weeks", resourceCulture);
            }
        }
        
        public static string Common_WorkOrder {
            get {
                return ResourceManager.GetString("Common_WorkOrder", resourceCulture);
            }
        }
        
        public static string Common_WorkQuote {
            get {
                return ResourceManager.GetString("Common_WorkQuote", resourceCulture);
            }
        }
        
        public static string Common_Year {
            get {
                return ResourceManager.GetString("Common_Year", resourceCulture);
            }
        }
        
        public static string Common_Yesterday {
            get {
                return ResourceManager.GetString("Common_Yesterday", resourceCulture);
            }
        }
        
        public static string Contact_MissingEmail {
            get {
                return ResourceManager.GetString("Contact_MissingEmail", resourceCulture);
            }
        }
        
        public static string Contact_Role {
            get {
                return ResourceManager.GetString("Contact_Role", resourceCulture);
            }
        }
        
        public static string ContactList_Email {
            get {
                return ResourceManager.GetString("ContactList_Email", resourceCulture);
            }
        }
        
        public static string ContactList_Info_Contact_Pl {
            get {
                return ResourceManager.GetString("ContactList_Info_Contact_Pl", resourceCulture);
            }
        }
        
        public static string ContactList_Info_Contact_Si {
            get {
                return ResourceManager.GetString("ContactList_Info_Contact_Si", resourceCulture);
            }
        }
        
        public static string ContactList_ListTitle {
            get {
                return ResourceManager.GetString("ContactList_ListTitle", resourceCulture);
            }
        }
        
        public static string ContactList_Name {
            get {
                return ResourceManager.GetString("ContactList_Name", resourceCulture);
            }
        }
        
        public static string ContactList_PickerTitle {
            get {
                return ResourceManager.GetString("ContactList_PickerTitle", resourceCulture);
            }
        }
        
        public static string ContactList_Telephone {
            get {
                return ResourceManager.GetString("ContactList_Telephone", resourceCulture);
            }
        }
        
        public static string Contacts_Pl {
            get {
                return ResourceManager.GetString("Contacts_Pl", resourceCulture);
            }
        }
        
        public static string Contract {
            get {
                return ResourceManager.GetString("Contract", resourceCulture);
            }
        }
        
        public static string Contract_And_Service_Level {
            get {
                return ResourceManager.GetString("Contract_And_Service_Level", resourceCulture);
            }
        }
        
        public static string Contract_Repair {
            get {
                return ResourceManager.GetString("Contract_Repair", resourceCulture);
            }
        }
        
        public static string Contract_Service {
            get {
                return ResourceManager.GetString("Contract_Service", resourceCulture);
            }
        }
        
        public static string Contract_ServiceAndRepair {
            get {
                return ResourceManager.GetString("Contract_ServiceAndRepair", resourceCulture);
            }
        }
        
        public static string CopyFromQuoteToOrder {
            get {
                return ResourceManager.GetString("CopyFromQuoteToOrder", resourceCulture);
            }
        }
        
        public static string CopyFromQuoteToOrderMultiple {
            get {
                return ResourceManager.GetString("CopyFromQuoteToOrderMultiple", resourceCulture);
            }
        }
        
        public static string Customer_Name {
            get {
                return ResourceManager.GetString("Customer_Name", resourceCulture);
            }
        }
        
        public static string Customer_Si {
            get {
                return ResourceManager.GetString("Customer_Si", resourceCulture);
            }
        }
        
        public static string Customer2 {
            get {
                return ResourceManager.GetString("Customer2", resourceCulture);
            }
        }
        
        public static string CustomerAndAddress {
            get {
                return ResourceManager.GetString("CustomerAndAddress", resourceCulture);
            }
        }
        
        public static string CustomerDetails_Comment {
            get {
                return ResourceManager.GetString("CustomerDetails_Comment", resourceCulture);
            }
        }
        
        public static string CustomerDetails_CustomerNo {
            get {
                return ResourceManager.GetString("CustomerDetails_CustomerNo", resourceCulture);
            }
        }
        
        public static string CustomerDetails_VatNo {
            get {
                return ResourceManager.GetString("CustomerDetails_VatNo", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Address {
            get {
                return ResourceManager.GetString("CustomerInfo_Address", resourceCulture);
            }
        }
        
        public static string CustomerInfo_BusinessCustomer {
            get {
                return ResourceManager.GetString("CustomerInfo_BusinessCustomer", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Company {
            get {
                return ResourceManager.GetString("CustomerInfo_Company", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Contact {
            get {
                return ResourceManager.GetString("CustomerInfo_Contact", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Email {
            get {
                return ResourceManager.GetString("CustomerInfo_Email", resourceCulture);
            }
        }
        
        public static string CustomerInfo_FirstName {
            get {
                return ResourceManager.GetString("CustomerInfo_FirstName", resourceCulture);
            }
        }
        
        public static string CustomerInfo_LastName {
            get {
                return ResourceManager.GetString("CustomerInfo_LastName", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Mobile {
            get {
                return ResourceManager.GetString("CustomerInfo_Mobile", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Name {
            get {
                return ResourceManager.GetString("CustomerInfo_Name", resourceCulture);
            }
        }
        
        public static string CustomerInfo_NewCustomerTitle {
            get {
                return ResourceManager.GetString("CustomerInfo_NewCustomerTitle", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Phone {
            get {
                return ResourceManager.GetString("CustomerInfo_Phone", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Telephone {
            get {
                return ResourceManager.GetString("CustomerInfo_Telephone", resourceCulture);
            }
        }
        
        public static string CustomerInfo_Title {
            get {
                return ResourceManager.GetString("CustomerInfo_Title", resourceCulture);
            }
        }
        
        public static string CustomerList_AddEquipment {
            get {
                return ResourceManager.GetString("CustomerList_AddEquipment", resourceCulture);
            }
        }
        
        public static string CustomerList_AddOrder {
            get {
                return ResourceManager.GetString("CustomerList_AddOrder", resourceCulture);
            }
        }
        
        public static string CustomerList_Address {
            get {
                return ResourceManager.GetString("CustomerList_Address", resourceCulture);
            }
        }
        
        public static string CustomerList_AddSite {
            get {
                return ResourceManager.GetString("CustomerList_AddSite", resourceCulture);
            }
        }
        
        public static string CustomerList_Call {
            get {
                return ResourceManager.GetString("CustomerList_Call", resourceCulture);
            }
        }
        
        public static string CustomerList_CustomerNumber {
            get {
                return ResourceManager.GetString("CustomerList_CustomerNumber", resourceCulture);
            }
        }
        
        public static string CustomerList_Info_Customer_Pl {
            get {
                return ResourceManager.GetString("CustomerList_Info_Customer_Pl", resourceCulture);
            }
        }
        
        public static string CustomerList_Info_Customer_Si {
            get {
                return ResourceManager.GetString("CustomerList_Info_Customer_Si", resourceCulture);
            }
        }
        
        public static string CustomerList_Name {
            get {
                return ResourceManager.GetString("CustomerList_Name", resourceCulture);
            }
        }
        
        public static string CustomerList_SelectEmailAddress {
            get {
                return ResourceManager.GetString("CustomerList_SelectEmailAddress", resourceCulture);
            }
        }
        
        public static string CustomerList_SelectPhoneNumber {
            get {
                return ResourceManager.GetString("CustomerList_SelectPhoneNumber", resourceCulture);
            }
        }
        
        public static string CustomerList_SendEmail {
            get {
                return ResourceManager.GetString("CustomerList_SendEmail", resourceCulture);
            }
        }
        
        public static string CustomerList_SendSms {
            get {
                return ResourceManager.GetString("CustomerList_SendSms", resourceCulture);
            }
        }
        
        public static string CustomerList_ShowAddress {
            get {
                return ResourceManager.GetString("CustomerList_ShowAddress", resourceCulture);
            }
        }
        
        public static string CustomerList_Title {
            get {
                return ResourceManager.GetString("CustomerList_Title", resourceCulture);
            }
        }
        
        public static string CustomerTopic_Address {
            get {
                return ResourceManager.GetString("CustomerTopic_Address", resourceCulture);
            }
        }
        
        public static string CustomerTopic_Contact {
            get {
                return ResourceManager.GetString("CustomerTopic_Contact", resourceCulture);
            }
        }
        
        public static string CustomerTopic_Customer {
            get {
                return ResourceManager.GetString("CustomerTopic_Customer", resourceCulture);
            }
        }
        
        public static string CustomerTopic_Equipment {
            get {
                return ResourceManager.GetString("CustomerTopic_Equipment", resourceCulture);
            }
        }
        
        public static string CustomerWizard_ContactStep {
            get {
                return ResourceManager.GetString("CustomerWizard_ContactStep", resourceCulture);
            }
        }
        
        public static string CustomerWizard_CopyAddressConfirm {
            get {
                return ResourceManager.GetString("CustomerWizard_CopyAddressConfirm", resourceCulture);
            }
        }
        
        public static string CustomerWizard_CustomerAddressStep {
            get {
                return ResourceManager.GetString("CustomerWizard_CustomerAddressStep", resourceCulture);
            }
        }
        
        public static string CustomerWizard_MainStepDiscard {
            get {
                return ResourceManager.GetString("CustomerWizard_MainStepDiscard", resourceCulture);
            }
        }
        
        public static string CustomerWizard_MainStepDiscardConfirm {
            get {
                return ResourceManager.GetString("CustomerWizard_MainStepDiscardConfirm", resourceCulture);
            }
        }
        
        public static string CustomerWizardStep_OrderType {
            get {
                return ResourceManager.GetString("CustomerWizardStep_OrderType", resourceCulture);
            }
        }
        
        public static string CustomerWizardStep_QuoteType {
            get {
                return ResourceManager.GetString("CustomerWizardStep_QuoteType", resourceCulture);
            }
        }
        
        public static string CustomPicker_SearchInTheOffice {
            get {
                return ResourceManager.GetString("CustomPicker_SearchInTheOffice", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_Failed {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_Failed", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_Finished {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_Finished", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_Header {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_Header", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_PricelistDeleted {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_PricelistDeleted", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_Text1 {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_Text1", resourceCulture);
            }
        }
        
        public static string DatabaseUpgrade_Text2 {
            get {
                return ResourceManager.GetString("DatabaseUpgrade_Text2", resourceCulture);
            }
        }
        
        public static string DatePickerPopup_Compact {
            get {
                return ResourceManager.GetString("DatePickerPopup_Compact", resourceCulture);
            }
        }
        
        public static string DatePickerPopup_Other {
            get {
                return ResourceManager.GetString("DatePickerPopup_Other", resourceCulture);
            }
        }
        
        public static string Defect_Description {
            get {
                return ResourceManager.GetString("Defect_Description", resourceCulture);
            }
        }
        
        public static string DefectDescription_Repair {
            get {
                return ResourceManager.GetString("DefectDescription_Repair", resourceCulture);
            }
        }
        
        public static string DefectDescription_Service {
            get {
                return ResourceManager.GetString("DefectDescription_Service", resourceCulture);
            }
        }
        
        public static string DefectDescription_ServiceAndRepair {
            get {
                return ResourceManager.GetString("DefectDescription_ServiceAndRepair", resourceCulture);
            }
        }
        
        public static string DefectInfo_AgreedServiceLevel {
            get {
                return ResourceManager.GetString("DefectInfo_AgreedServiceLevel", resourceCulture);
            }
        }
        
        public static string DefectInfo_CustomerDescription {
            get {
                return ResourceManager.GetString("DefectInfo_CustomerDescription", resourceCulture);
            }
        }
        
        public static string DefectInfo_ResponseTime {
            get {
                return ResourceManager.GetString("DefectInfo_ResponseTime", resourceCulture);
            }
        }
        
        public static string DefectInfo_Time {
            get {
                return ResourceManager.GetString("DefectInfo_Time", resourceCulture);
            }
        }
        
        public static string DeletePurchaseOrderLocalCopy_Message {
            get {
                return ResourceManager.GetString("DeletePurchaseOrderLocalCopy_Message", resourceCulture);
            }
        }
        
        public static string DeletePurchaseOrderLocalCopy_Title {
            get {
                return ResourceManager.GetString("DeletePurchaseOrderLocalCopy_Title", resourceCulture);
            }
        }
        
        public static string DeliveryNote_GetDeliveryNoteError {
            get {
                return ResourceManager.GetString("DeliveryNote_GetDeliveryNoteError", resourceCulture);
            }
        }
        
        public static string DeliveryNote_GetDeliveryNotesError {
            get {
                return ResourceManager.GetString("DeliveryNote_GetDeliveryNotesError", resourceCulture);
            }
        }
    }
}
