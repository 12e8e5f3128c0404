namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {

        public static string DeliveryNote_NotAllovedToReceiveDeliveryNote {
            get {
                return ResourceManager.GetString("DeliveryNote_NotAllovedToReceiveDeliveryNote", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_CreateNeedList {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_CreateNeedList", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_DepartmentStore {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_DepartmentStore", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_MaterialAddedToStore {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_MaterialAddedToStore", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_NeedListName {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_NeedListName", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_NoPurchaseLicense {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_NoPurchaseLicense", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_Order {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_Order", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_OrderNotExist {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_OrderNotExist", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_OwnStore {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_OwnStore", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_Reference {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_Reference", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_StoreNotExist {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_StoreNotExist", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardDetails_Title {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardDetails_Title", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardSelectDelivery_NoConfirmation {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardSelectDelivery_NoConfirmation", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardSelectDelivery_Title {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardSelectDelivery_Title", resourceCulture);
            }
        }
        public static string DeliveryNoteWizardSelectSupplier_Title {
            get {
                return ResourceManager.GetString("DeliveryNoteWizardSelectSupplier_Title", resourceCulture);
            }
        }
        public static string DeltaStore {
            get {
                return ResourceManager.GetString("DeltaStore", resourceCulture);
            }
        }
        public static string DeltaStore_PutItems {
            get {
                return ResourceManager.GetString("DeltaStore_PutItems", resourceCulture);
            }
        }
        public static string DeltaStore_TakeItems {
            get {
                return ResourceManager.GetString("DeltaStore_TakeItems", resourceCulture);
            }
        }
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        public static string Description_Date {
            get {
                return ResourceManager.GetString("Description_Date", resourceCulture);
            }
        }
        public static string Description_Text {
            get {
                return ResourceManager.GetString("Description_Text", resourceCulture);
            }
        }
        public static string DescriptionDetails_EquipmentPickerLabel {
            get {
                return ResourceManager.GetString("DescriptionDetails_EquipmentPickerLabel", resourceCulture);
            }
        }
        public static string DescriptionDetails_GroupingsLabel {
            get {
                return ResourceManager.GetString("DescriptionDetails_GroupingsLabel", resourceCulture);
            }
        }
        public static string DescriptionDetails_InternalLabel {
            get {
                return ResourceManager.GetString("DescriptionDetails_InternalLabel", resourceCulture);
            }
        }
        public static string DescriptionDetails_JustForMeLabel {
            get {
                return ResourceManager.GetString("DescriptionDetails_JustForMeLabel", resourceCulture);
            }
        }
        public static string DescriptionDetails_StatusMessage {
            get {
                return ResourceManager.GetString("DescriptionDetails_StatusMessage", resourceCulture);
            }
        }
        public static string DescriptionDetails_TextLabel {
            get {
                return ResourceManager.GetString("DescriptionDetails_TextLabel", resourceCulture);
            }
        }
        public static string DescriptionDetails_TextRequiredValidation {
            get {
                return ResourceManager.GetString("DescriptionDetails_TextRequiredValidation", resourceCulture);
            }
        }
        public static string DescriptionDetails_Title {
            get {
                return ResourceManager.GetString("DescriptionDetails_Title", resourceCulture);
            }
        }
        public static string DescriptionList_AddMenuItemTitle {
            get {
                return ResourceManager.GetString("DescriptionList_AddMenuItemTitle", resourceCulture);
            }
        }
        public static string DescriptionList_Title {
            get {
                return ResourceManager.GetString("DescriptionList_Title", resourceCulture);
            }
        }
        public static string Details_Tabs_Current {
            get {
                return ResourceManager.GetString("Details_Tabs_Current", resourceCulture);
            }
        }
        public static string Details_Tabs_Historical {
            get {
                return ResourceManager.GetString("Details_Tabs_Historical", resourceCulture);
            }
        }
        public static string DictionaryInfo_DictionaryType {
            get {
                return ResourceManager.GetString("DictionaryInfo_DictionaryType", resourceCulture);
            }
        }
        public static string DictionaryInfo_LocationPickerLabel {
            get {
                return ResourceManager.GetString("DictionaryInfo_LocationPickerLabel", resourceCulture);
            }
        }
        public static string DictionaryInfo_ObjectPickerLabel {
            get {
                return ResourceManager.GetString("DictionaryInfo_ObjectPickerLabel", resourceCulture);
            }
        }
        public static string DictionaryInfo_TaskPickerLabel {
            get {
                return ResourceManager.GetString("DictionaryInfo_TaskPickerLabel", resourceCulture);
            }
        }
        public static string DictionaryInfo_Title {
            get {
                return ResourceManager.GetString("DictionaryInfo_Title", resourceCulture);
            }
        }
        public static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        public static string DiscardOdometer_Confirmation {
            get {
                return ResourceManager.GetString("DiscardOdometer_Confirmation", resourceCulture);
            }
        }
        public static string DiscardTimer_Confirmation {
            get {
                return ResourceManager.GetString("DiscardTimer_Confirmation", resourceCulture);
            }
        }
        public static string Dismissed {
            get {
                return ResourceManager.GetString("Dismissed", resourceCulture);
            }
        }
        public static string Document_ChangesHasBeenDiscarded {
            get {
                return ResourceManager.GetString("Document_ChangesHasBeenDiscarded", resourceCulture);
            }
        }
        public static string Document_DocumentIsLockedMessage {
            get {
                return ResourceManager.GetString("Document_DocumentIsLockedMessage", resourceCulture);
            }
        }
        public static string Document_DocumentIsLockedTitle {
            get {
                return ResourceManager.GetString("Document_DocumentIsLockedTitle", resourceCulture);
            }
        }
        public static string Document_DocumentIsNotStoredLocally {
            get {
                return ResourceManager.GetString("Document_DocumentIsNotStoredLocally", resourceCulture);
            }
        }
        public static string Document_GetAtNextSync {
            get {
                return ResourceManager.GetString("Document_GetAtNextSync", resourceCulture);
            }
        }
        public static string Document_RemoveAtNextSync {
            get {
                return ResourceManager.GetString("Document_RemoveAtNextSync", resourceCulture);
            }
        }
        public static string DocumentCircuitsList_Title {
            get {
                return ResourceManager.GetString("DocumentCircuitsList_Title", resourceCulture);
            }
        }
        public static string DocumentDetails_LinkDocumentTo {
            get {
                return ResourceManager.GetString("DocumentDetails_LinkDocumentTo", resourceCulture);
            }
        }
        public static string DocumentEdit_Date {
            get {
                return ResourceManager.GetString("DocumentEdit_Date", resourceCulture);
            }
        }
        public static string DocumentEdit_Document {
            get {
                return ResourceManager.GetString("DocumentEdit_Document", resourceCulture);
            }
        }
        public static string DocumentEdit_FileOpenedError {
            get {
                return ResourceManager.GetString("DocumentEdit_FileOpenedError", resourceCulture);
            }
        }
        public static string DocumentEdit_FileSize {
            get {
                return ResourceManager.GetString("DocumentEdit_FileSize", resourceCulture);
            }
        }
        public static string DocumentList_DocumentNotAvailable_Message {
            get {
                return ResourceManager.GetString("DocumentList_DocumentNotAvailable_Message", resourceCulture);
            }
        }
        public static string DocumentList_DocumentNotAvailable_Title {
            get {
                return ResourceManager.GetString("DocumentList_DocumentNotAvailable_Title", resourceCulture);
            }
        }
        public static string DocumentList_FilterAll {
            get {
                return ResourceManager.GetString("DocumentList_FilterAll", resourceCulture);
            }
        }
        public static string DocumentList_FilterOther {
            get {
                return ResourceManager.GetString("DocumentList_FilterOther", resourceCulture);
            }
        }
        public static string DocumentList_FilterPictures {
            get {
                return ResourceManager.GetString("DocumentList_FilterPictures", resourceCulture);
            }
        }
        public static string DocumentListForOrder_LockedForAdding_Message {
            get {
                return ResourceManager.GetString("DocumentListForOrder_LockedForAdding_Message", resourceCulture);
            }
        }
        public static string DocumentListForOrder_LockedForAdding_Title {
            get {
                return ResourceManager.GetString("DocumentListForOrder_LockedForAdding_Title", resourceCulture);
            }
        }
        public static string DocumentPicture_Reset {
            get {
                return ResourceManager.GetString("DocumentPicture_Reset", resourceCulture);
            }
        }
        public static string Documents_DepartmentDocuments {
            get {
                return ResourceManager.GetString("Documents_DepartmentDocuments", resourceCulture);
            }
        }
        public static string Documents_DownloadDocumentConfirmation {
            get {
                return ResourceManager.GetString("Documents_DownloadDocumentConfirmation", resourceCulture);
            }
        }
        public static string Documents_UnableToParse {
            get {
                return ResourceManager.GetString("Documents_UnableToParse", resourceCulture);
            }
        }
        public static string DocumentsList_AddCircuitList {
            get {
                return ResourceManager.GetString("DocumentsList_AddCircuitList", resourceCulture);
            }
        }
        public static string DocumentsList_AddExcel {
            get {
                return ResourceManager.GetString("DocumentsList_AddExcel", resourceCulture);
            }
        }
        public static string DocumentsList_AddFromStorage {
            get {
                return ResourceManager.GetString("DocumentsList_AddFromStorage", resourceCulture);
            }
        }
        public static string DocumentsList_AddFromTemplate {
            get {
                return ResourceManager.GetString("DocumentsList_AddFromTemplate", resourceCulture);
            }
        }
        public static string DocumentsList_AddMasterLink {
            get {
                return ResourceManager.GetString("DocumentsList_AddMasterLink", resourceCulture);
            }
        }
        public static string DocumentsList_AddPictureGallery {
            get {
                return ResourceManager.GetString("DocumentsList_AddPictureGallery", resourceCulture);
            }
        }
        public static string DocumentsList_AddWord {
            get {
                return ResourceManager.GetString("DocumentsList_AddWord", resourceCulture);
            }
        }
        public static string DocumentsList_AtTheOffice {
            get {
                return ResourceManager.GetString("DocumentsList_AtTheOffice", resourceCulture);
            }
        }
        public static string DocumentsList_CreateSketch {
            get {
                return ResourceManager.GetString("DocumentsList_CreateSketch", resourceCulture);
            }
        }
        public static string DocumentsList_Date {
            get {
                return ResourceManager.GetString("DocumentsList_Date", resourceCulture);
            }
        }
        public static string DocumentsList_FileNotDownloaded {
            get {
                return ResourceManager.GetString("DocumentsList_FileNotDownloaded", resourceCulture);
            }
        }
        public static string DocumentsList_Get {
            get {
                return ResourceManager.GetString("DocumentsList_Get", resourceCulture);
            }
        }
        public static string DocumentsList_ImportCircuitList {
            get {
                return ResourceManager.GetString("DocumentsList_ImportCircuitList", resourceCulture);
            }
        }
        public static string DocumentsList_ImportCircuitListTitle {
            get {
                return ResourceManager.GetString("DocumentsList_ImportCircuitListTitle", resourceCulture);
            }
        }
        public static string DocumentsList_Info_Pl {
            get {
                return ResourceManager.GetString("DocumentsList_Info_Pl", resourceCulture);
            }
        }
        public static string DocumentsList_Info_Si {
            get {
                return ResourceManager.GetString("DocumentsList_Info_Si", resourceCulture);
            }
        }
        public static string DocumentsList_Name {
            get {
                return ResourceManager.GetString("DocumentsList_Name", resourceCulture);
            }
        }
        public static string DocumentsList_Print {
            get {
                return ResourceManager.GetString("DocumentsList_Print", resourceCulture);
            }
        }
        public static string DocumentsList_Remove {
            get {
                return ResourceManager.GetString("DocumentsList_Remove", resourceCulture);
            }
        }
        public static string DocumentsList_Remove_Toast {
            get {
                return ResourceManager.GetString("DocumentsList_Remove_Toast", resourceCulture);
            }
        }
        public static string DocumentsList_SizeBytes {
            get {
                return ResourceManager.GetString("DocumentsList_SizeBytes", resourceCulture);
            }
        }
        public static string DocumentsList_SizeKilobytes {
            get {
                return ResourceManager.GetString("DocumentsList_SizeKilobytes", resourceCulture);
            }
        }
        public static string DocumentsList_SwitchToGridView {
            get {
                return ResourceManager.GetString("DocumentsList_SwitchToGridView", resourceCulture);
            }
        }
        public static string DocumentsList_SwitchToListView {
            get {
                return ResourceManager.GetString("DocumentsList_SwitchToListView", resourceCulture);
            }
        }
        public static string DocumentsList_TakePicture {
            get {
                return ResourceManager.GetString("DocumentsList_TakePicture", resourceCulture);
            }
        }
        public static string DocumentsList_Title {
            get {
                return ResourceManager.GetString("DocumentsList_Title", resourceCulture);
            }
        }
        public static string DocumentsList_Type {
            get {
                return ResourceManager.GetString("DocumentsList_Type", resourceCulture);
            }
        }
        public static string DocumentView_NoAppFound {
            get {
                return ResourceManager.GetString("DocumentView_NoAppFound", resourceCulture);
            }
        }
        public static string DriversLog_BadRoads {
            get {
                return ResourceManager.GetString("DriversLog_BadRoads", resourceCulture);
            }
        }
        public static string DriversLog_PassengerName {
            get {
                return ResourceManager.GetString("DriversLog_PassengerName", resourceCulture);
            }
        }
        public static string DriversLog_PassengerNumber {
            get {
                return ResourceManager.GetString("DriversLog_PassengerNumber", resourceCulture);
            }
        }
        public static string DriversLog_Passengers {
            get {
                return ResourceManager.GetString("DriversLog_Passengers", resourceCulture);
            }
        }
        public static string DriversLog_Purpose {
            get {
                return ResourceManager.GetString("DriversLog_Purpose", resourceCulture);
            }
        }
        public static string DriversLog_Trailer {
            get {
                return ResourceManager.GetString("DriversLog_Trailer", resourceCulture);
            }
        }
        public static string EditDcoument_DeleteFile {
            get {
                return ResourceManager.GetString("EditDcoument_DeleteFile", resourceCulture);
            }
        }
        public static string EditDcoument_ImportEditedFileQuestion {
            get {
                return ResourceManager.GetString("EditDcoument_ImportEditedFileQuestion", resourceCulture);
            }
        }
        public static string EditDocoument_FailedToOpen {
            get {
                return ResourceManager.GetString("EditDocoument_FailedToOpen", resourceCulture);
            }
        }
        public static string EditDocument_FailedToDeleteFile {
            get {
                return ResourceManager.GetString("EditDocument_FailedToDeleteFile", resourceCulture);
            }
        }
        public static string EditDocument_FailedToImportBack {
            get {
                return ResourceManager.GetString("EditDocument_FailedToImportBack", resourceCulture);
            }
        }
        public static string EditDocument_ImportedBackSuccessfully {
            get {
                return ResourceManager.GetString("EditDocument_ImportedBackSuccessfully", resourceCulture);
            }
        }
        public static string EmailSentSuccessfully {
            get {
                return ResourceManager.GetString("EmailSentSuccessfully", resourceCulture);
            }
        }
        public static string Equipment_Parent {
            get {
                return ResourceManager.GetString("Equipment_Parent", resourceCulture);
            }
        }
        public static string EquipmentCommentEditor_TextRequiredValidation {
            get {
                return ResourceManager.GetString("EquipmentCommentEditor_TextRequiredValidation", resourceCulture);
            }
        }
        public static string EquipmentCommentEditorView_InternalLabel {
            get {
                return ResourceManager.GetString("EquipmentCommentEditorView_InternalLabel", resourceCulture);
            }
        }
        public static string EquipmentCommentEditorView_TextLabel {
            get {
                return ResourceManager.GetString("EquipmentCommentEditorView_TextLabel", resourceCulture);
            }
        }
        public static string EquipmentCommentEditorView_Title {
            get {
                return ResourceManager.GetString("EquipmentCommentEditorView_Title", resourceCulture);
            }
        }
        public static string EquipmentEditor_BelongsTo {
            get {
                return ResourceManager.GetString("EquipmentEditor_BelongsTo", resourceCulture);
            }
        }
        public static string EquipmentEditor_CannotOpenPicture {
            get {
                return ResourceManager.GetString("EquipmentEditor_CannotOpenPicture", resourceCulture);
            }
        }
        public static string EquipmentEditor_Comment {
            get {
                return ResourceManager.GetString("EquipmentEditor_Comment", resourceCulture);
            }
        }
        public static string EquipmentEditor_Customer {
            get {
                return ResourceManager.GetString("EquipmentEditor_Customer", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerAddress {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerAddress", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerAddress2 {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerAddress2", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerAddress3 {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerAddress3", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerAddress4 {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerAddress4", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerEstimatedTravelTime {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerEstimatedTravelTime", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerGetGpsPosition {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerGetGpsPosition", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerGetGpsPositionFailedToast {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerGetGpsPositionFailedToast", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerGetGpsPositionSuccessToast {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerGetGpsPositionSuccessToast", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerLatitude {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerLatitude", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerLongitude {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerLongitude", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerPostcode {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerPostcode", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerSiteLocation {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerSiteLocation", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerStreetNumber {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerStreetNumber", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerTown {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerTown", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerTravelDistance {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerTravelDistance", resourceCulture);
            }
        }
        public static string EquipmentEditor_CustomerWorkLocationName {
            get {
                return ResourceManager.GetString("EquipmentEditor_CustomerWorkLocationName", resourceCulture);
            }
        }
        public static string EquipmentEditor_GetPicture {
            get {
                return ResourceManager.GetString("EquipmentEditor_GetPicture", resourceCulture);
            }
        }
        public static string EquipmentEditor_Info {
            get {
                return ResourceManager.GetString("EquipmentEditor_Info", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoDateOfManufacture {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoDateOfManufacture", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoEquipmentServes {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoEquipmentServes", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoManufacturer {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoManufacturer", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoModel {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoModel", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoPlaced {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoPlaced", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoScanningValue {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoScanningValue", resourceCulture);
            }
        }
        public static string EquipmentEditor_InfoSerialNumber {
            get {
                return ResourceManager.GetString("EquipmentEditor_InfoSerialNumber", resourceCulture);
            }
        }
        public static string EquipmentEditor_InstallationDate {
            get {
                return ResourceManager.GetString("EquipmentEditor_InstallationDate", resourceCulture);
            }
        }
        public static string EquipmentEditor_LastRepairDate {
            get {
                return ResourceManager.GetString("EquipmentEditor_LastRepairDate", resourceCulture);
            }
        }
        public static string EquipmentEditor_LastServiceDate {
            get {
                return ResourceManager.GetString("EquipmentEditor_LastServiceDate", resourceCulture);
            }
        }
        public static string EquipmentEditor_Name {
            get {
                return ResourceManager.GetString("EquipmentEditor_Name", resourceCulture);
            }
        }
        public static string EquipmentEditor_Picture {
            get {
                return ResourceManager.GetString("EquipmentEditor_Picture", resourceCulture);
            }
        }
        public static string EquipmentEditor_PreferredTechnicians {
            get {
                return ResourceManager.GetString("EquipmentEditor_PreferredTechnicians", resourceCulture);
            }
        }
        public static string EquipmentEditor_WarrantyEndDate {
            get {
                return ResourceManager.GetString("EquipmentEditor_WarrantyEndDate", resourceCulture);
            }
        }
        public static string EquipmentEditor_WarrantyPeriod {
            get {
                return ResourceManager.GetString("EquipmentEditor_WarrantyPeriod", resourceCulture);
            }
        }
        public static string EquipmentEditor_WarrantyStartDate {
            get {
                return ResourceManager.GetString("EquipmentEditor_WarrantyStartDate", resourceCulture);
            }
        }
        public static string EquipmentHistory_HistoryTitle {
            get {
                return ResourceManager.GetString("EquipmentHistory_HistoryTitle", resourceCulture);
            }
        }
        public static string EquipmentHistory_NfcWrite {
            get {
                return ResourceManager.GetString("EquipmentHistory_NfcWrite", resourceCulture);
            }
        }
        public static string EquipmentHistory_NoHistoryFound {
            get {
                return ResourceManager.GetString("EquipmentHistory_NoHistoryFound", resourceCulture);
            }
        }
        public static string EquipmentList_AllEquipment {
            get {
                return ResourceManager.GetString("EquipmentList_AllEquipment", resourceCulture);
            }
        }
        public static string EquipmentList_ArticleLabel_Si {
            get {
                return ResourceManager.GetString("EquipmentList_ArticleLabel_Si", resourceCulture);
            }
        }
        public static string EquipmentList_ArticlesLabel_Pl {
            get {
                return ResourceManager.GetString("EquipmentList_ArticlesLabel_Pl", resourceCulture);
            }
        }
        public static string EquipmentList_DiscrepancyLabel_Pl {
            get {
                return ResourceManager.GetString("EquipmentList_DiscrepancyLabel_Pl", resourceCulture);
            }
        }
        public static string EquipmentList_DiscrepancyLabel_Si {
            get {
                return ResourceManager.GetString("EquipmentList_DiscrepancyLabel_Si", resourceCulture);
            }
        }
        public static string EquipmentList_DisplayMap {
            get {
                return ResourceManager.GetString("EquipmentList_DisplayMap", resourceCulture);
            }
        }
        public static string EquipmentList_EquipmentHistory {
            get {
                return ResourceManager.GetString("EquipmentList_EquipmentHistory", resourceCulture);
            }
        }
        public static string EquipmentList_Filter_AllEquipment {
            get {
                return ResourceManager.GetString("EquipmentList_Filter_AllEquipment", resourceCulture);
            }
        }
        public static string EquipmentList_Filter_MyEquipment {
            get {
                return ResourceManager.GetString("EquipmentList_Filter_MyEquipment", resourceCulture);
            }
        }
        public static string EquipmentList_Finished {
            get {
                return ResourceManager.GetString("EquipmentList_Finished", resourceCulture);
            }
        }
        public static string EquipmentList_InstallationDetails {
            get {
                return ResourceManager.GetString("EquipmentList_InstallationDetails", resourceCulture);
            }
        }
        public static string EquipmentList_InstalledLabel {
            get {
                return ResourceManager.GetString("EquipmentList_InstalledLabel", resourceCulture);
            }
        }
        public static string EquipmentList_LastRepair {
            get {
                return ResourceManager.GetString("EquipmentList_LastRepair", resourceCulture);
            }
        }
        public static string EquipmentList_LastService {
            get {
                return ResourceManager.GetString("EquipmentList_LastService", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemLastRepair {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemLastRepair", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemLastService {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemLastService", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemManufacturerAndModel {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemManufacturerAndModel", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemModel {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemModel", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemName_Pl {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemName_Pl", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemName_Si {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemName_Si", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemPlaced {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemPlaced", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemScaningValue {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemScaningValue", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemSerialNumber {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemSerialNumber", resourceCulture);
            }
        }
        public static string EquipmentList_ListItemServes {
            get {
                return ResourceManager.GetString("EquipmentList_ListItemServes", resourceCulture);
            }
        }
        public static string EquipmentList_Name {
            get {
                return ResourceManager.GetString("EquipmentList_Name", resourceCulture);
            }
        }
        public static string EquipmentList_NewEquipment {
            get {
                return ResourceManager.GetString("EquipmentList_NewEquipment", resourceCulture);
            }
        }
        public static string EquipmentList_NewInstallationOrder {
            get {
                return ResourceManager.GetString("EquipmentList_NewInstallationOrder", resourceCulture);
            }
        }
        public static string EquipmentList_NewInstallationQuote {
            get {
                return ResourceManager.GetString("EquipmentList_NewInstallationQuote", resourceCulture);
            }
        }
        public static string EquipmentList_NewRepairOrder {
            get {
                return ResourceManager.GetString("EquipmentList_NewRepairOrder", resourceCulture);
            }
        }
        public static string EquipmentList_NewRepairQuote {
            get {
                return ResourceManager.GetString("EquipmentList_NewRepairQuote", resourceCulture);
            }
        }
        public static string EquipmentList_NewSite {
            get {
                return ResourceManager.GetString("EquipmentList_NewSite", resourceCulture);
            }
        }
        public static string EquipmentList_RemainingLabel {
            get {
                return ResourceManager.GetString("EquipmentList_RemainingLabel", resourceCulture);
            }
        }
        public static string EquipmentList_SetDefaultInstallation {
            get {
                return ResourceManager.GetString("EquipmentList_SetDefaultInstallation", resourceCulture);
            }
        }
        public static string EquipmentList_TaskLabel_Pl {
            get {
                return ResourceManager.GetString("EquipmentList_TaskLabel_Pl", resourceCulture);
            }
        }
        public static string EquipmentList_TaskLabel_Si {
            get {
                return ResourceManager.GetString("EquipmentList_TaskLabel_Si", resourceCulture);
            }
        }
        public static string EquipmentPicker_EquipmentMustBeSelected {
            get {
                return ResourceManager.GetString("EquipmentPicker_EquipmentMustBeSelected", resourceCulture);
            }
        }
        public static string EquipmentPicker_NotFound {
            get {
                return ResourceManager.GetString("EquipmentPicker_NotFound", resourceCulture);
            }
        }
        public static string EquipmentPicker_NotFoundMain {
            get {
                return ResourceManager.GetString("EquipmentPicker_NotFoundMain", resourceCulture);
            }
        }
        public static string EquipmentWizard_AddEquipmentTitle {
            get {
                return ResourceManager.GetString("EquipmentWizard_AddEquipmentTitle", resourceCulture);
            }
        }
        public static string EquipmentWizard_Address {
            get {
                return ResourceManager.GetString("EquipmentWizard_Address", resourceCulture);
            }
        }
    }
}
