namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {
        
        public static string InvoiceType_Price {
            get {
                return ResourceManager.GetString("InvoiceType_Price", resourceCulture);
            }
        }
        
        public static string InvoiceType_Quotation {
            get {
                return ResourceManager.GetString("InvoiceType_Quotation", resourceCulture);
            }
        }
        
        public static string ItemPicker_GenericDescriptionField {
            get {
                return ResourceManager.GetString("ItemPicker_GenericDescriptionField", resourceCulture);
            }
        }
        
        public static string ItemPicker_GenericLabelField {
            get {
                return ResourceManager.GetString("ItemPicker_GenericLabelField", resourceCulture);
            }
        }
        
        public static string ItemPicker_GenericNumberField {
            get {
                return ResourceManager.GetString("ItemPicker_GenericNumberField", resourceCulture);
            }
        }
        
        public static string ItemPicker_SelectButton {
            get {
                return ResourceManager.GetString("ItemPicker_SelectButton", resourceCulture);
            }
        }
        
        public static string ItemsAreMiscOrInPriceList_ErrorMessage {
            get {
                return ResourceManager.GetString("ItemsAreMiscOrInPriceList_ErrorMessage", resourceCulture);
            }
        }
        
        public static string KnownOrderNumber_LastUsed {
            get {
                return ResourceManager.GetString("KnownOrderNumber_LastUsed", resourceCulture);
            }
        }
        
        public static string KnownOrderNumber_Note {
            get {
                return ResourceManager.GetString("KnownOrderNumber_Note", resourceCulture);
            }
        }
        
        public static string KnownOrderNumber_Title {
            get {
                return ResourceManager.GetString("KnownOrderNumber_Title", resourceCulture);
            }
        }
        
        public static string KnownOrderNumber_VerifyWithTheOffice {
            get {
                return ResourceManager.GetString("KnownOrderNumber_VerifyWithTheOffice", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_CreateNewOrder {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_CreateNewOrder", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_FullyInvoiced {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_FullyInvoiced", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_MainParticipant {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_MainParticipant", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_NotInvoiced {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_NotInvoiced", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_OrderIsNotAvailable {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_OrderIsNotAvailable", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_OrderNotFoundError {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_OrderNotFoundError", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_OrderNotFoundWarning {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_OrderNotFoundWarning", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_PartiallyInvoiced {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_PartiallyInvoiced", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_Title {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_Title", resourceCulture);
            }
        }
        
        public static string KnownOrderNumberResult_UseThisOrder {
            get {
                return ResourceManager.GetString("KnownOrderNumberResult_UseThisOrder", resourceCulture);
            }
        }
        
        public static string LAD2336_IDC_LBL_INFO {
            get {
                return ResourceManager.GetString("LAD2336_IDC_LBL_INFO", resourceCulture);
            }
        }
        
        public static string LAS203_IDS_BESTILL {
            get {
                return ResourceManager.GetString("LAS203_IDS_BESTILL", resourceCulture);
            }
        }
        
        public static string LAS208_IDS_TITTEL {
            get {
                return ResourceManager.GetString("LAS208_IDS_TITTEL", resourceCulture);
            }
        }
        
        public static string LAS630_IDS_MAIL {
            get {
                return ResourceManager.GetString("LAS630_IDS_MAIL", resourceCulture);
            }
        }
        
        public static string List_Info_DeliveryNote_Pl {
            get {
                return ResourceManager.GetString("List_Info_DeliveryNote_Pl", resourceCulture);
            }
        }
        
        public static string List_Info_DeliveryNote_Si {
            get {
                return ResourceManager.GetString("List_Info_DeliveryNote_Si", resourceCulture);
            }
        }
        
        public static string List_Info_Descriptions_Pl {
            get {
                return ResourceManager.GetString("List_Info_Descriptions_Pl", resourceCulture);
            }
        }
        
        public static string List_Info_Descriptions_Si {
            get {
                return ResourceManager.GetString("List_Info_Descriptions_Si", resourceCulture);
            }
        }
        
        public static string List_Info_Orders_Pl {
            get {
                return ResourceManager.GetString("List_Info_Orders_Pl", resourceCulture);
            }
        }
        
        public static string List_Info_Orders_Si {
            get {
                return ResourceManager.GetString("List_Info_Orders_Si", resourceCulture);
            }
        }
        
        public static string List_Info_Suppliers_Pl {
            get {
                return ResourceManager.GetString("List_Info_Suppliers_Pl", resourceCulture);
            }
        }
        
        public static string List_Info_Suppliers_Si {
            get {
                return ResourceManager.GetString("List_Info_Suppliers_Si", resourceCulture);
            }
        }
        
        public static string ListInfo_Events_Pl {
            get {
                return ResourceManager.GetString("ListInfo_Events_Pl", resourceCulture);
            }
        }
        
        public static string ListInfo_Events_Si {
            get {
                return ResourceManager.GetString("ListInfo_Events_Si", resourceCulture);
            }
        }
        
        public static string ListInfoBar_Added {
            get {
                return ResourceManager.GetString("ListInfoBar_Added", resourceCulture);
            }
        }
        
        public static string Location_PleaseEnableLocation {
            get {
                return ResourceManager.GetString("Location_PleaseEnableLocation", resourceCulture);
            }
        }
        
        public static string Location_PleaseGrantLocationPermissions {
            get {
                return ResourceManager.GetString("Location_PleaseGrantLocationPermissions", resourceCulture);
            }
        }
        
        public static string Location1 {
            get {
                return ResourceManager.GetString("Location1", resourceCulture);
            }
        }
        
        public static string Location2 {
            get {
                return ResourceManager.GetString("Location2", resourceCulture);
            }
        }
        
        public static string Location3 {
            get {
                return ResourceManager.GetString("Location3", resourceCulture);
            }
        }
        
        public static string LowPriority {
            get {
                return ResourceManager.GetString("LowPriority", resourceCulture);
            }
        }
        
        public static string MailForm_Cc_Label {
            get {
                return ResourceManager.GetString("MailForm_Cc_Label", resourceCulture);
            }
        }
        
        public static string MailForm_Message_Label {
            get {
                return ResourceManager.GetString("MailForm_Message_Label", resourceCulture);
            }
        }
        
        public static string MailForm_Subject_Label {
            get {
                return ResourceManager.GetString("MailForm_Subject_Label", resourceCulture);
            }
        }
        
        public static string MailForm_To_Label {
            get {
                return ResourceManager.GetString("MailForm_To_Label", resourceCulture);
            }
        }
        
        public static string MainMenu_Orders {
            get {
                return ResourceManager.GetString("MainMenu_Orders", resourceCulture);
            }
        }
        
        public static string Map_ContextDefaultType {
            get {
                return ResourceManager.GetString("Map_ContextDefaultType", resourceCulture);
            }
        }
        
        public static string Map_ContextSatelliteType {
            get {
                return ResourceManager.GetString("Map_ContextSatelliteType", resourceCulture);
            }
        }
        
        public static string Map_ContextShowPath {
            get {
                return ResourceManager.GetString("Map_ContextShowPath", resourceCulture);
            }
        }
        
        public static string Map_ContextStreetViewType {
            get {
                return ResourceManager.GetString("Map_ContextStreetViewType", resourceCulture);
            }
        }
        
        public static string Map_ContextTerrainType {
            get {
                return ResourceManager.GetString("Map_ContextTerrainType", resourceCulture);
            }
        }
        
        public static string Map_SelectLocationTitle {
            get {
                return ResourceManager.GetString("Map_SelectLocationTitle", resourceCulture);
            }
        }
        
        public static string Map_ShowMapRoute_Failed {
            get {
                return ResourceManager.GetString("Map_ShowMapRoute_Failed", resourceCulture);
            }
        }
        
        public static string Map_ShowMapRoute_NotSupported {
            get {
                return ResourceManager.GetString("Map_ShowMapRoute_NotSupported", resourceCulture);
            }
        }
        
        public static string Map_Title {
            get {
                return ResourceManager.GetString("Map_Title", resourceCulture);
            }
        }
        
        public static string MapService_NeedAllowance {
            get {
                return ResourceManager.GetString("MapService_NeedAllowance", resourceCulture);
            }
        }
        
        public static string MapService_NoLocation {
            get {
                return ResourceManager.GetString("MapService_NoLocation", resourceCulture);
            }
        }
        
        public static string MapService_NotAvailable {
            get {
                return ResourceManager.GetString("MapService_NotAvailable", resourceCulture);
            }
        }
        
        public static string MapService_PositionUpdated {
            get {
                return ResourceManager.GetString("MapService_PositionUpdated", resourceCulture);
            }
        }
        
        public static string MapService_Unreachable {
            get {
                return ResourceManager.GetString("MapService_Unreachable", resourceCulture);
            }
        }
        
        public static string Material {
            get {
                return ResourceManager.GetString("Material", resourceCulture);
            }
        }
        
        public static string Material_Add_Question {
            get {
                return ResourceManager.GetString("Material_Add_Question", resourceCulture);
            }
        }
        
        public static string Material_DestroyOption {
            get {
                return ResourceManager.GetString("Material_DestroyOption", resourceCulture);
            }
        }
        
        public static string Material_DiscardOrMoveToStore {
            get {
                return ResourceManager.GetString("Material_DiscardOrMoveToStore", resourceCulture);
            }
        }
        
        public static string Material_EnterAsWastage {
            get {
                return ResourceManager.GetString("Material_EnterAsWastage", resourceCulture);
            }
        }
        
        public static string Material_NoEnterAsWastage {
            get {
                return ResourceManager.GetString("Material_NoEnterAsWastage", resourceCulture);
            }
        }
        
        public static string Material_NoEOLStore {
            get {
                return ResourceManager.GetString("Material_NoEOLStore", resourceCulture);
            }
        }
        
        public static string Material_NoStoreForMaterialCategory {
            get {
                return ResourceManager.GetString("Material_NoStoreForMaterialCategory", resourceCulture);
            }
        }
        
        public static string Material_ReasonForReplacement {
            get {
                return ResourceManager.GetString("Material_ReasonForReplacement", resourceCulture);
            }
        }
        
        public static string Material_Remove_Question {
            get {
                return ResourceManager.GetString("Material_Remove_Question", resourceCulture);
            }
        }
        
        public static string Material_Replace_Question {
            get {
                return ResourceManager.GetString("Material_Replace_Question", resourceCulture);
            }
        }
        
        public static string MaterialCountPopup_New {
            get {
                return ResourceManager.GetString("MaterialCountPopup_New", resourceCulture);
            }
        }
        
        public static string MaterialCountPopup_Old {
            get {
                return ResourceManager.GetString("MaterialCountPopup_Old", resourceCulture);
            }
        }
        
        public static string MaterialCountPopup_Total {
            get {
                return ResourceManager.GetString("MaterialCountPopup_Total", resourceCulture);
            }
        }
        
        public static string MaterialCountPopup_TotalForArticle {
            get {
                return ResourceManager.GetString("MaterialCountPopup_TotalForArticle", resourceCulture);
            }
        }
        
        public static string MaterialDetails_StoreForPlannedQuantity {
            get {
                return ResourceManager.GetString("MaterialDetails_StoreForPlannedQuantity", resourceCulture);
            }
        }
        
        public static string MaterialEdit_Completed {
            get {
                return ResourceManager.GetString("MaterialEdit_Completed", resourceCulture);
            }
        }
        
        public static string MaterialEdit_NoMatchesFound {
            get {
                return ResourceManager.GetString("MaterialEdit_NoMatchesFound", resourceCulture);
            }
        }
        
        public static string MaterialEdit_Other {
            get {
                return ResourceManager.GetString("MaterialEdit_Other", resourceCulture);
            }
        }
        
        public static string MaterialEdit_Planned {
            get {
                return ResourceManager.GetString("MaterialEdit_Planned", resourceCulture);
            }
        }
        
        public static string MaterialEdit_UsedQuantity {
            get {
                return ResourceManager.GetString("MaterialEdit_UsedQuantity", resourceCulture);
            }
        }
        
        public static string MaterialEdit_Wastage {
            get {
                return ResourceManager.GetString("MaterialEdit_Wastage", resourceCulture);
            }
        }
        
        public static string MaterialList_AddButton {
            get {
                return ResourceManager.GetString("MaterialList_AddButton", resourceCulture);
            }
        }
        
        public static string MaterialList_AddInstalledMaterial {
            get {
                return ResourceManager.GetString("MaterialList_AddInstalledMaterial", resourceCulture);
            }
        }
        
        public static string MaterialList_ArticleNo {
            get {
                return ResourceManager.GetString("MaterialList_ArticleNo", resourceCulture);
            }
        }
        
        public static string MaterialList_Date {
            get {
                return ResourceManager.GetString("MaterialList_Date", resourceCulture);
            }
        }
        
        public static string MaterialList_Description {
            get {
                return ResourceManager.GetString("MaterialList_Description", resourceCulture);
            }
        }
        
        public static string MaterialList_DisplayEntriesWith0Quantity {
            get {
                return ResourceManager.GetString("MaterialList_DisplayEntriesWith0Quantity", resourceCulture);
            }
        }
        
        public static string MaterialList_EmployeeName {
            get {
                return ResourceManager.GetString("MaterialList_EmployeeName", resourceCulture);
            }
        }
        
        public static string MaterialList_Equipment {
            get {
                return ResourceManager.GetString("MaterialList_Equipment", resourceCulture);
            }
        }
        
        public static string MaterialList_HideMovedEntries {
            get {
                return ResourceManager.GetString("MaterialList_HideMovedEntries", resourceCulture);
            }
        }
        
        public static string MaterialList_Info_Entry_Pl {
            get {
                return ResourceManager.GetString("MaterialList_Info_Entry_Pl", resourceCulture);
            }
        }
        
        public static string MaterialList_Info_Entry_Si {
            get {
                return ResourceManager.GetString("MaterialList_Info_Entry_Si", resourceCulture);
            }
        }
        
        public static string MaterialList_PurchaseOrderButton {
            get {
                return ResourceManager.GetString("MaterialList_PurchaseOrderButton", resourceCulture);
            }
        }
        
        public static string MaterialList_Reference {
            get {
                return ResourceManager.GetString("MaterialList_Reference", resourceCulture);
            }
        }
        
        public static string MaterialList_RemoveInstalledMaterial {
            get {
                return ResourceManager.GetString("MaterialList_RemoveInstalledMaterial", resourceCulture);
            }
        }
        
        public static string MaterialList_ReplaceInstalledMaterial {
            get {
                return ResourceManager.GetString("MaterialList_ReplaceInstalledMaterial", resourceCulture);
            }
        }
        
        public static string MaterialList_ScanButton {
            get {
                return ResourceManager.GetString("MaterialList_ScanButton", resourceCulture);
            }
        }
        
        public static string MaterialList_SerialNo {
            get {
                return ResourceManager.GetString("MaterialList_SerialNo", resourceCulture);
            }
        }
        
        public static string MaterialList_Store {
            get {
                return ResourceManager.GetString("MaterialList_Store", resourceCulture);
            }
        }
        
        public static string MaterialList_TotalForArticle {
            get {
                return ResourceManager.GetString("MaterialList_TotalForArticle", resourceCulture);
            }
        }
        
        public static string MaterialList_Unit {
            get {
                return ResourceManager.GetString("MaterialList_Unit", resourceCulture);
            }
        }
        
        public static string MaterialList_Wholesaler {
            get {
                return ResourceManager.GetString("MaterialList_Wholesaler", resourceCulture);
            }
        }
        
        public static string MaterialPreferredSupplier {
            get {
                return ResourceManager.GetString("MaterialPreferredSupplier", resourceCulture);
            }
        }
        
        public static string Materials_FindArticle {
            get {
                return ResourceManager.GetString("Materials_FindArticle", resourceCulture);
            }
        }
        
        public static string Materials_StockControl {
            get {
                return ResourceManager.GetString("Materials_StockControl", resourceCulture);
            }
        }
        
        public static string Materials_Stocktaking {
            get {
                return ResourceManager.GetString("Materials_Stocktaking", resourceCulture);
            }
        }
        
        public static string MaterialSearch_AddedToOrderMesage {
            get {
                return ResourceManager.GetString("MaterialSearch_AddedToOrderMesage", resourceCulture);
            }
        }
        
        public static string MaterialSearch_AddedToPurchaseOrderMessage {
            get {
                return ResourceManager.GetString("MaterialSearch_AddedToPurchaseOrderMessage", resourceCulture);
            }
        }
        
        public static string MaterialSearch_AddedToQuote {
            get {
                return ResourceManager.GetString("MaterialSearch_AddedToQuote", resourceCulture);
            }
        }
        
        public static string MaterialSearch_AddFromOrderQuestion {
            get {
                return ResourceManager.GetString("MaterialSearch_AddFromOrderQuestion", resourceCulture);
            }
        }
        
        public static string MaterialSearch_AddTitle {
            get {
                return ResourceManager.GetString("MaterialSearch_AddTitle", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Article2 {
            get {
                return ResourceManager.GetString("MaterialSearch_Article2", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ArticleGroups_Pl {
            get {
                return ResourceManager.GetString("MaterialSearch_ArticleGroups_Pl", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ArticleGroups_Si {
            get {
                return ResourceManager.GetString("MaterialSearch_ArticleGroups_Si", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ArticleNumberAlreadyExists {
            get {
                return ResourceManager.GetString("MaterialSearch_ArticleNumberAlreadyExists", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ArticleWithNumber {
            get {
                return ResourceManager.GetString("MaterialSearch_ArticleWithNumber", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Checkbox_Packages {
            get {
                return ResourceManager.GetString("MaterialSearch_Checkbox_Packages", resourceCulture);
            }
        }
        
        public static string MaterialSearch_DeletePicklistQuestion {
            get {
                return ResourceManager.GetString("MaterialSearch_DeletePicklistQuestion", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Existing {
            get {
                return ResourceManager.GetString("MaterialSearch_Existing", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Favourite_types {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Favourite_types", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Group_types {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Group_types", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Packages {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Packages", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Picklists {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Picklists", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Purchases {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Purchases", resourceCulture);
            }
        }
        
        public static string MaterialSearch_ItemPickerTitle_Suppliers {
            get {
                return ResourceManager.GetString("MaterialSearch_ItemPickerTitle_Suppliers", resourceCulture);
            }
        }
        
        public static string MaterialSearch_MiscellaneousArticle {
            get {
                return ResourceManager.GetString("MaterialSearch_MiscellaneousArticle", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Planned {
            get {
                return ResourceManager.GetString("MaterialSearch_Planned", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Price {
            get {
                return ResourceManager.GetString("MaterialSearch_Price", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Search {
            get {
                return ResourceManager.GetString("MaterialSearch_Search", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Search_Wholesalers {
            get {
                return ResourceManager.GetString("MaterialSearch_Search_Wholesalers", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Unit {
            get {
                return ResourceManager.GetString("MaterialSearch_Unit", resourceCulture);
            }
        }
        
        public static string MaterialSearch_Wholesaler {
            get {
                return ResourceManager.GetString("MaterialSearch_Wholesaler", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_AddToFavorites {
            get {
                return ResourceManager.GetString("MaterialSearchList_AddToFavorites", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_ArticleQuery {
            get {
                return ResourceManager.GetString("MaterialSearchList_ArticleQuery", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_ChangeAmount {
            get {
                return ResourceManager.GetString("MaterialSearchList_ChangeAmount", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_ItemRequest {
            get {
                return ResourceManager.GetString("MaterialSearchList_ItemRequest", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_MaterialInfo {
            get {
                return ResourceManager.GetString("MaterialSearchList_MaterialInfo", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_RemoveFromFavorites {
            get {
                return ResourceManager.GetString("MaterialSearchList_RemoveFromFavorites", resourceCulture);
            }
        }
        
        public static string MaterialSearchList_ShowPackageContent {
            get {
                return ResourceManager.GetString("MaterialSearchList_ShowPackageContent", resourceCulture);
            }
        }
        
        public static string MaterialsList_Installed {
            get {
                return ResourceManager.GetString("MaterialsList_Installed", resourceCulture);
            }
        }
        
        public static string MaterialsList_Quote {
            get {
                return ResourceManager.GetString("MaterialsList_Quote", resourceCulture);
            }
        }
        
        public static string MaterialsList_Standard {
            get {
                return ResourceManager.GetString("MaterialsList_Standard", resourceCulture);
            }
        }
        
        public static string Media_CameraNotSupported {
            get {
                return ResourceManager.GetString("Media_CameraNotSupported", resourceCulture);
            }
        }
        
        public static string Media_NeedCameraAndStoragePermission {
            get {
                return ResourceManager.GetString("Media_NeedCameraAndStoragePermission", resourceCulture);
            }
        }
        
        public static string Media_NeedCameraPermission {
            get {
                return ResourceManager.GetString("Media_NeedCameraPermission", resourceCulture);
            }
        }
        
        public static string Menu_Absence {
            get {
                return ResourceManager.GetString("Menu_Absence", resourceCulture);
            }
        }
        
        public static string Menu_AddToOrder_Multiple {
            get {
                return ResourceManager.GetString("Menu_AddToOrder_Multiple", resourceCulture);
            }
        }
        
        public static string Menu_AddToOrder_QuickList {
            get {
                return ResourceManager.GetString("Menu_AddToOrder_QuickList", resourceCulture);
            }
        }
        
        public static string Menu_MyTasks {
            get {
                return ResourceManager.GetString("Menu_MyTasks", resourceCulture);
            }
        }
        
        public static string Menu_RushOrders {
            get {
                return ResourceManager.GetString("Menu_RushOrders", resourceCulture);
            }
        }
        
        public static string Menu_SignForWeek {
            get {
                return ResourceManager.GetString("Menu_SignForWeek", resourceCulture);
            }
        }
        
        public static string Menu_TravelLog {
            get {
                return ResourceManager.GetString("Menu_TravelLog", resourceCulture);
            }
        }
        
        public static string MenuItem_ActivateFreeOrder {
            get {
                return ResourceManager.GetString("MenuItem_ActivateFreeOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_AddToPurchaseOrder {
            get {
                return ResourceManager.GetString("MenuItem_AddToPurchaseOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_BarcodeScanner {
            get {
                return ResourceManager.GetString("MenuItem_BarcodeScanner", resourceCulture);
            }
        }
        
        public static string MenuItem_ChangeToFreeOrder {
            get {
                return ResourceManager.GetString("MenuItem_ChangeToFreeOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_Copy {
            get {
                return ResourceManager.GetString("MenuItem_Copy", resourceCulture);
            }
        }
        
        public static string MenuItem_Counted {
            get {
                return ResourceManager.GetString("MenuItem_Counted", resourceCulture);
            }
        }
        
        public static string MenuItem_Delete {
            get {
                return ResourceManager.GetString("MenuItem_Delete", resourceCulture);
            }
        }
        
        public static string MenuItem_Documents_Pl {
            get {
                return ResourceManager.GetString("MenuItem_Documents_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_Documents_Si {
            get {
                return ResourceManager.GetString("MenuItem_Documents_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_FinishOrder {
            get {
                return ResourceManager.GetString("MenuItem_FinishOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_FolderInto {
            get {
                return ResourceManager.GetString("MenuItem_FolderInto", resourceCulture);
            }
        }
        
        public static string MenuItem_FolderOut {
            get {
                return ResourceManager.GetString("MenuItem_FolderOut", resourceCulture);
            }
        }
        
        public static string MenuItem_Grouping {
            get {
                return ResourceManager.GetString("MenuItem_Grouping", resourceCulture);
            }
        }
        
        public static string MenuItem_HoursAndCosts {
            get {
                return ResourceManager.GetString("MenuItem_HoursAndCosts", resourceCulture);
            }
        }
        
        public static string MenuItem_HoursAndCostsWithTimers_Pl {
            get {
                return ResourceManager.GetString("MenuItem_HoursAndCostsWithTimers_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_HoursAndCostsWithTimers_Si {
            get {
                return ResourceManager.GetString("MenuItem_HoursAndCostsWithTimers_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_InstallationsNumber_Pl {
            get {
                return ResourceManager.GetString("MenuItem_InstallationsNumber_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_InstallationsNumber_Si {
            get {
                return ResourceManager.GetString("MenuItem_InstallationsNumber_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_ListOptions {
            get {
                return ResourceManager.GetString("MenuItem_ListOptions", resourceCulture);
            }
        }
        
        public static string MenuItem_Move {
            get {
                return ResourceManager.GetString("MenuItem_Move", resourceCulture);
            }
        }
        
        public static string MenuItem_MoveToAnotherOrder {
            get {
                return ResourceManager.GetString("MenuItem_MoveToAnotherOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_MoveToAnotherOrderAll {
            get {
                return ResourceManager.GetString("MenuItem_MoveToAnotherOrderAll", resourceCulture);
            }
        }
        
        public static string MenuItem_MyTasks {
            get {
                return ResourceManager.GetString("MenuItem_MyTasks", resourceCulture);
            }
        }
        
        public static string MenuItem_NewOrder {
            get {
                return ResourceManager.GetString("MenuItem_NewOrder", resourceCulture);
            }
        }
        
        public static string MenuItem_NewOrderWithKnownNumber {
            get {
                return ResourceManager.GetString("MenuItem_NewOrderWithKnownNumber", resourceCulture);
            }
        }
        
        public static string MenuItem_NewQuote {
            get {
                return ResourceManager.GetString("MenuItem_NewQuote", resourceCulture);
            }
        }
        
        public static string MenuItem_NumberOrders_Pl {
            get {
                return ResourceManager.GetString("MenuItem_NumberOrders_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_NumberOrders_Si {
            get {
                return ResourceManager.GetString("MenuItem_NumberOrders_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_NumberOverdue {
            get {
                return ResourceManager.GetString("MenuItem_NumberOverdue", resourceCulture);
            }
        }
        
        public static string MenuItem_NumberQuotes_Pl {
            get {
                return ResourceManager.GetString("MenuItem_NumberQuotes_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_NumberQuotes_Si {
            get {
                return ResourceManager.GetString("MenuItem_NumberQuotes_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Checklists_Pl {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Checklists_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Checklists_Si {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Checklists_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Contacts_Pl {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Contacts_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Contacts_Si {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Contacts_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Description_Pl {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Description_Pl", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Description_Si {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Description_Si", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Equipment_ExpiredWarranty {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Equipment_ExpiredWarranty", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Equipment_NotAvailable {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Equipment_NotAvailable", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_HoursAndCosts_1 {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_HoursAndCosts_1", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_HoursAndCosts_2 {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_HoursAndCosts_2", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_MyTasks {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_MyTasks", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_Participants {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_Participants", resourceCulture);
            }
        }
        
        public static string MenuItem_OrderMenu_PurchaseOrders_ToReceive {
            get {
                return ResourceManager.GetString("MenuItem_OrderMenu_PurchaseOrders_ToReceive", resourceCulture);
            }
        }
    }
}
