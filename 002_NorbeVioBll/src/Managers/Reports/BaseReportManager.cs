/*
 * Gathers the shared values that report-building code reads: file-name endings and extensions for
 * report files, element and key names for report XML, the texts used for true, false and empty,
 * VAT numbers, asset file names, and XML namespace prefixes, namespace URIs and declaration text.
 * Every member is a public static read-only field set from a literal, and no field refers to
 * another, so nothing needs setting up and no call order applies. The class is abstract and
 * declares only these fields, so callers reach the values through the class name or through a
 * derived manager.
 */
namespace NorbeVio.Bll.Managers.Reports
{
	/// <summary>
	/// Being abstract, this class cannot be created directly. A derived report manager can use each
	/// field by its plain name, without the class prefix, because static members of a base class
	/// are in scope in derived classes. The fields are static readonly rather than const, so other
	/// assemblies read them at run time rather than copying them in at build time. Changing a value
	/// here therefore only needs this assembly rebuilt. The fields cannot be used as switch case
	/// labels or attribute arguments, because those need compile-time constants.
	/// </summary>
	public abstract class BaseReportManager
	{
		#region ---------------- Constants ----------------

		/// <summary>
		/// The value is one relative path segment with no separator. It has to be joined to a base
		/// directory, for example with Path.Combine, to name a fixed place. If it is passed alone
		/// to a file API, .NET resolves it against the process's current working directory.
		/// </summary>
		public static readonly string ReportTemporaryDirectory =  "reports";
		/// <summary>
		/// Each ending starts with an underscore and includes its own dot and extension, so it is
		/// appended straight to a base name. For a base name "order" this gives
		/// "order_report.xslt", and the two endings below give "order_report.xml" and
		/// "order_report.html". Files built from one stem therefore differ only in extension.
		/// </summary>
		public static readonly string ReportXsltFilenamePostfix =  "_report.xslt";
		public static readonly string ReportXmlFilenamePostfix =  "_report.xml";
		public static readonly string ReportHtmlFilenamePostfix =  "_report.html";
		/// <summary>
		/// Appended to the same stem "order", this gives "order_report_display.html". The extra
		/// "_display" keeps it apart from "order_report.html", so both files can sit in one
		/// directory without one overwriting the other.
		/// </summary>
		public static readonly string ReportHtmlDisplayFilenamePostfix =  "_report_display.html";

		/// <summary>
		/// Unlike the endings above, these three extensions carry no leading dot. Building
		/// "logo.png" from them needs "logo" + "." + IMAGE_EXTENSION. Path.ChangeExtension accepts
		/// the value as it is, because it adds the period when one is missing. TEMPLATE_EXTENSION
		/// has the same text as the end of ReportXsltFilenamePostfix, so the two must change
		/// together if they are to keep matching.
		/// </summary>
		public static readonly string IMAGE_EXTENSION = "png";
		public static readonly string TEMPLATE_EXTENSION = "xslt";
		public static readonly string STYLE_EXTENSION = "css";
		
	    // XML Tag constants
	    public static readonly string TagEmployeeList =  "EmployeeList";
	    /// <summary>
	    /// TagHoursSummaryList has the same text as TAG_HOURS_SUMMARY_LIST further down, and
	    /// TagEmployeeList matches TAG_EMPLOYEE_LIST. XML names are compared by exact text, so
	    /// either member of each pair finds the same element. Editing only one member of a pair
	    /// makes them name different elements.
	    /// </summary>
	    public static readonly string TagHoursSummaryList = "HoursSummaryList";

        //XML KEYS
        public static readonly string KeyPurpose = "Purpose_Label";
	    /// <summary>
	    /// These Key fields repeat the texts of KEY_FROM_LABEL, KEY_TO, KEY_TRAVEL_LOG_PURPOSE,
	    /// KEY_TRAVEL_LOG_FROM, KEY_TRAVEL_LOG_TO and KEY_EMPLOYEE_ID declared later. KeyPurpose
	    /// likewise equals KEY_PURPOSE. Each pair must hold identical strings for both spellings to
	    /// address the same entry.
	    /// </summary>
	    public static readonly string KeyFromLabel = "From_Label";
	    public static readonly string KeyTo = "To_Label";
	    public static readonly string KeyTravelLogPurpose = "TravelLogPurpose";
	    public static readonly string KeyTravelLogFrom = "TravelLogAddressFrom";
	    public static readonly string KeyTravelLogTo = "TravelLogAddressTo";
	    /// <summary>
	    /// The text "No_Of_Passengers" also appears in KEY_NO_OF_PASSENGERS. It differs from
	    /// KEY_TRAVEL_LOG_PASSENGERS, whose text is "TravelLogPassengers", so those two address
	    /// different entries.
	    /// </summary>
	    public static readonly string KeyNoOfPassengers = "No_Of_Passengers";
	    public static readonly string KeyEmployeeId = "EmployeeID";


        /// <summary>
        /// Each TAG_ value here is made only of letters and starts with one, so it is a valid XML
        /// element name as it stands. XML names are case-sensitive, so a lookup must match the
        /// capitals exactly. "Document" and "document" would be different elements.
        /// </summary>
        public static readonly string TAG_DOCUMENT = "Document";
        public static readonly string TAG_CIRCUITLIST_DOCUMENT = "CircuitListDocument";
        public static readonly string TAG_SETTINGS = "Settings";
        public static readonly string TAG_SETTINGS_CHECKLIST = "ChecklistSettings";
        public static readonly string TAG_IMAGES = "Images";
        public static readonly string TAG_IMAGE_NAME = "ImageName";
        public static readonly string TAG_TOTALS = "Totals";
        public static readonly string TAG_ORDER_INFO = "OrderInfo";

        /// <summary>
        /// The texts come in container and entry pairs, such as "ChecklistList" with
        /// "ChecklistItem". TAG_CHECKLIST ("Checklist") and TAG_CHECKLISTS ("Checklists") further
        /// down differ by one letter and are separate names.
        /// </summary>
        public static readonly string TAG_CHECKLIST = "Checklist";
        public static readonly string TAG_CHECKLIST_LIST = "ChecklistList";
        public static readonly string TAG_CHECKLIST_ITEM_LIST = "ChecklistItemList";
        public static readonly string TAG_CHECKLIST_ITEM = "ChecklistItem";

        /// <summary>
        /// This text equals TagHoursSummaryList above, so both fields name the same element.
        /// </summary>
        public static readonly string TAG_HOURS_SUMMARY_LIST = "HoursSummaryList";
        public static readonly string TAG_HOURS_SUMMARY_ITEM = "HoursSummaryItem";

        public static readonly string TAG_DAY_REGISTRATION_LIST = "DayRegistrationList";
        public static readonly string TAG_DAY_REGISTRATION = "DayRegistration";

        public static readonly string TAG_TIME_REGISTRATION_LIST = "TimeRegistrationList";
        public static readonly string TAG_TIME_REGISTRATION = "TimeRegistration";

        /// <summary>
        /// "DocumentList" and "DocumentItem" are distinct from TAG_DOCUMENT ("Document") and
        /// TAG_DOCUMENTS ("Documents"). All four names must stay distinct for a reader to tell the
        /// elements apart.
        /// </summary>
        public static readonly string TAG_DOCUMENT_LIST = "DocumentList";
        public static readonly string TAG_DOCUMENT_ITEM = "DocumentItem";

        public static readonly string TAG_DESCRIPTIONS = "Descriptions";
        public static readonly string TAG_ORDERCONTACTS = "OrderContacts";

        public static readonly string TAG_INSTALLATIONS = "Installations";
        public static readonly string TAG_INSTALLATION = "Installation";
        public static readonly string TAG_SITE_DATA = "SiteData";
        public static readonly string TAG_SHORT_CIRCUIT_VALUES = "ShortCircuitValues";

        public static readonly string TAG_DESCRIPTION = "Description";
        public static readonly string TAG_ORDERCONTACT = "OrderContact";

        public static readonly string TAG_LABELS = "Labels";

        public static readonly string TAG_HOURS_AND_COSTS = "HoursCosts";
        public static readonly string TAG_HOUR_AND_COST = "HourCost";

        public static readonly string TAG_MATERIALS = "Materials";
        public static readonly string TAG_MATERIAL = "Material";

        public static readonly string TAG_OTHER_PARTICIPANTS = "OtherParticipants";
        public static readonly string TAG_PARTICIPANT = "Participant";

        /// <summary>
        /// ARTICLE_DETAILS holds an element-style name even though it has no TAG_ prefix. It is
        /// used by its name as it stands.
        /// </summary>
        public static readonly string TAG_ARTICLE_LIST = "ArticleList";
        public static readonly string TAG_ARTICLE = "Article";
        public static readonly string ARTICLE_DETAILS = "ArticleDetails";

        /// <summary>
        /// TAG_EMPLOYEE_LIST equals TagEmployeeList above, so both names hold "EmployeeList".
        /// </summary>
        public static readonly string TAG_EMPLOYEE_LIST = "EmployeeList";
        public static readonly string TAG_EMPLOYEE_ITEM = "EmployeeItem";

        public static readonly string TAG_SERVICE_TASKS = "ServiceTasks";
        public static readonly string TAG_EQUIPMENT_TASKS = "EquipmentTasks";
        public static readonly string TAG_SERVICE_FORM = "ServiceForm";
        public static readonly string TAG_SERVICE_TASK = "ServiceTask";

        public static readonly string TAG_SIGNATURE = "Signature";
        public static readonly string TAG_GROUPINGS = "Groupings";
        public static readonly string TAG_GROUPING = "Grouping";
        public static readonly string TAG_CIRCUIT_LIST = "CircuitList";
        public static readonly string TAG_CIRCUIT = "Circuit";

        public static readonly string TAG_ORDERS = "Orders";
        public static readonly string TAG_ORDER = "Order";

        public static readonly string TAG_ORDER_CHECKLISTS = "OrderChecklists";

        /// <summary>
        /// These label texts ("NameLabel", "YesLabel" and so on) carry no underscore. The
        /// KEY_..._LABEL texts below mostly use "_Label". Names such as "Name_Label" and
        /// "NameLabel" would be different XML names.
        /// </summary>
        public static readonly string TAG_ORDER_SETTINGS = "OrderSettings";
        public static readonly string TAG_ORDER_TITLE = "OrderTitle";
        public static readonly string TAG_NAME_LABEL = "NameLabel";
        public static readonly string TAG_STATE_LABEL = "StateLabel";
        public static readonly string TAG_FINISHED_LABEL = "FinishedLabel";
        public static readonly string TAG_SIGNED_LABEL = "SignedLabel";
        public static readonly string TAG_YES_LABEL = "YesLabel";
        public static readonly string TAG_NO_LABEL = "NoLabel";
        
        public static readonly string TAG_CHECKLISTS = "Checklists";
        /// <summary>
        /// Its text is "ServiceForms", the plural of TAG_SERVICE_FORM's text "ServiceForm".
        /// KEY_SERVICE_FROM further down also holds "ServiceForm", so it names the same text as
        /// TAG_SERVICE_FORM.
        /// </summary>
        public static readonly string TAG_SERVICE_FROMS = "ServiceForms";
        public static readonly string TAG_DOCUMENTS = "Documents";
        
        public static readonly string TAG_LAST_MODIFIED_DATE = "LastModifiedDate";
        /// <summary>
        /// TAG_PRICE has the same text "Price" as KEY_PRICE below. TAG_DESCRIPTION and
        /// KEY_DESCRIPTION both hold "Description". TAG_SIGNATURE and KEY_SIGNATURE both hold
        /// "Signature". Each of these pairs resolves to one XML name.
        /// </summary>
        public static readonly string TAG_VALUE = "Value";
        public static readonly string TAG_PARENT = "Parent";
        public static readonly string TAG_PRICE = "Price";
        

        // XML KEY constants
        public static readonly string KEY_STYLE = "Style";
        /// <summary>
        /// Key texts in this section use underscores and mixed case freely, for example
        /// "Extra_Info" and "Extra_Info_Label". Underscores are legal in XML names, and the texts
        /// differ whenever any character or capital differs.
        /// </summary>
        public static readonly string KEY_TABLE_WIDTH = "TableWidth";
        public static readonly string KEY_LOGO = "Logo";
        public static readonly string KEY_STATE_1 = "State_1";
        public static readonly string KEY_STATE_2 = "State_2";

        public static readonly string KEY_MEASURING = "Measuring";
        public static readonly string KEY_EXTRA_INFO = "Extra_Info";
        public static readonly string KEY_WORK_LOCATION_LABEL = "WorkLocation_Label";
        public static readonly string KEY_CUSTOMER_LABEL = "Customer_Label";
        public static readonly string KEY_CONTACT_LABEL = "Contact_Label";
        public static readonly string KEY_MAIN_PARTICIPANT_LABEL = "MainParticipant_Label";
        public static readonly string KEY_ORDER_LABEL = "Order_Label";
        /// <summary>
        /// "User_Signature_Name" and "UserSignature_Label" place the underscore differently.
        /// Copying one pattern onto the other would produce a name that does not match.
        /// </summary>
        public static readonly string KEY_USER_SIGNATURE_NAME = "User_Signature_Name";
        public static readonly string KEY_CUSTOMER_SIGNATURE_NAME = "Customer_Signature_Name";
        public static readonly string KEY_USER_SIGNATURE_LABEL = "UserSignature_Label";
        public static readonly string KEY_CUSTOMER_SIGNATURE_LABEL = "CustomerSignature_Label";
        public static readonly string KEY_PICTURE_NAME = "Picture_Name";

        public static readonly string KEY_HOURS_SUMMARY = "Hours_Summary_Label";
        public static readonly string KEY_PERIOD = "Period_Label";
        /// <summary>
        /// "Date_From" and "Short_Date_From" are separate keys. The same holds for the "To" pair,
        /// so a long and a short date can both be present under different names.
        /// </summary>
        public static readonly string KEY_DATE_FROM = "Date_From";
        public static readonly string KEY_DATE_TO = "Date_To";
        public static readonly string KEY_SHORT_DATE_FROM = "Short_Date_From";
        public static readonly string KEY_SHORT_DATE_TO = "Short_Date_To";
        public static readonly string KEY_WEEK = "Week";
        public static readonly string KEY_YEAR = "Year";
        public static readonly string KEY_WEEK_LABEL = "WeekLabel";
        public static readonly string KEY_SHOW_SALARY_CODE = "Show_Salary_Code";
        public static readonly string KEY_SHOW_EMPLOYEE_NO = "Show_Employee_No";
        public static readonly string KEY_SHOW_RATE = "Show_Rate";
        public static readonly string KEY_SHOW_REJECTREASON = "Show_RejectReason";
        public static readonly string KEY_HOURS_MINUTE_INPUT = "HoursMinutesInput";
        public static readonly string KEY_DATE_LABEL = "Date_Label";
        public static readonly string KEY_GROUPING1_LABEL = "Grouping1_Label";
        public static readonly string KEY_GROUPING2_LABEL = "Grouping2_Label";
        public static readonly string KEY_GROUPING3_LABEL = "Grouping3_Label";
        public static readonly string KEY_ORDER_CUSTOMER = "Order_Customer_Label";
        public static readonly string KEY_COST_ELEMENT = "Cost_Element_Label";
        public static readonly string KEY_HOURS_LABEL = "Hours_Label";
        public static readonly string KEY_RATE_LABEL = "Rate_Label";
        /// <summary>
        /// Three similar texts exist: "Total_Label" here, "TotalLabel" in KEY_TOTAL_LABEL and
        /// "Total" in KEY_SUMMARY_TOTAL. They are three different names, so the field chosen
        /// decides which entry is read or written.
        /// </summary>
        public static readonly string KEY_TOTAL = "Total_Label";
        public static readonly string KEY_KM_MILES = "Km_Miles_Label";
        public static readonly string KEY_REJECT_REASON_LABEL = "Reject_Reason_Label";
        public static readonly string KEY_SALARY_CODE_TOTAL_LABEL = "SalaryCode_Total_Label";
        public static readonly string KEY_NOT_INCLUDED = "Not_Included_Label";

        /// <summary>
        /// These four repeat KeyPurpose, KeyFromLabel, KeyTo and KeyNoOfPassengers from the top of
        /// the class text for text. Either spelling reaches the same entry only while the values
        /// stay equal.
        /// </summary>
        public static readonly string KEY_PURPOSE = "Purpose_Label";
        public static readonly string KEY_FROM_LABEL = "From_Label";
        public static readonly string KEY_TO = "To_Label";
        public static readonly string KEY_NO_OF_PASSENGERS = "No_Of_Passengers";
		public static readonly string KEY_TRAILER_INFO = "Trailer_Info_Label";
		public static readonly string KEY_BAD_ROAD = "Bad_Road_Label";
        public static readonly string KEY_EXTRA_INFO_LABEL = "Extra_Info_Label";

        public static readonly string KEY_START_TIME_LABEL = "StartTime_Label";
        public static readonly string KEY_END_TIME_LABEL = "EndTime_Label";
        
	    public static readonly string KEY_DECIMAL_SEPARATOR = "DecimalSeparator";
	    public static readonly string KEY_ONGOING_ACTIVITY = "OngoingActivity";

        public static readonly string KEY_EQUIPMENT_LABEL = "Equipment_Label";
        public static readonly string KEY_MANUFACTURER_LABEL = "Manufacturer_Label";
        public static readonly string KEY_MODEL_LABEL = "Model_Label";
        public static readonly string KEY_SERIAL_NUMBER_LABEL = "SerialNumber_Label";
        public static readonly string KEY_PLACED_LABEL = "Placed_Label";
        public static readonly string KEY_SERVES_LABEL = "Serves_Label";

        /// <summary>
        /// KEY_CONTACT_ROLE ("ContactRole") and KEY_ORDER_CONTACT_ROLE ("OrderContactRole") are
        /// distinct names. The same holds for telephone, mobile and email. Each detail also has a
        /// "Show..." key of its own, making three names per detail.
        /// </summary>
        public static readonly string KEY_CONTACTS = "Contacts";
        public static readonly string KEY_CONTACT_NAME = "ContactName";
        public static readonly string KEY_CONTACT_ROLE = "ContactRole";
        public static readonly string KEY_CONTACT_TELEPHONE = "ContactTelephone";
        public static readonly string KEY_CONTACT_MOBILE = "ContactMobile";
        public static readonly string KEY_CONTACT_EMAIL = "ContactEmail";
        public static readonly string KEY_SHOW_CONTACT_ROLE = "ShowContactRole";
        public static readonly string KEY_SHOW_CONTACT_TELEPHONE = "ShowContactTelephone";
        public static readonly string KEY_SHOW_CONTACT_MOBILE = "ShowContactMobile";
        public static readonly string KEY_SHOW_CONTACT_EMAIL = "ShowContactEmail";
        public static readonly string KEY_ORDER_CONTACT_ROLE = "OrderContactRole";
        public static readonly string KEY_ORDER_CONTACT_TELEPHONE = "OrderContactTelephone";
        public static readonly string KEY_ORDER_CONTACT_MOBILE = "OrderContactMobile";
        public static readonly string KEY_ORDER_CONTACT_EMAIL = "OrderContactEmail";

        public static readonly string KEY_REPORT_TITLE = "ReportTitle";
        public static readonly string KEY_CUSTOMER_TITLE = "CustomerTitle";
        public static readonly string KEY_FROM = "From";
	    public static readonly string KEY_ORG_NR = "OrgNr";
        public static readonly string KEY_WORKPLACE = "Workplace";
        public static readonly string KEY_CONTACT = "Contact";
        public static readonly string KEY_START_DATE = "StartDate";
        public static readonly string KEY_FINISH_DATE = "FinishDate";
        public static readonly string KEY_PARTICIPANTS = "Participants";
        public static readonly string KEY_DATE = "Date";
        public static readonly string KEY_DESCRIPTION = "Description";

        public static readonly string KEY_HOURS_TYPE = "HoursType";
        public static readonly string KEY_HOURS_HOURS = "HoursHours";
        public static readonly string KEY_HOURS_KM = "HoursKm";
        public static readonly string KEY_HOURS_NAME = "HoursName";
        public static readonly string KEY_HOURS_TOTAL = "HoursTotal";
        public static readonly string KEY_HOURS_NOT_SUM = "HoursNotSum";

        /// <summary>
        /// Every material key starts with "Mat". This keeps them apart from same-word keys
        /// elsewhere, such as KEY_PRICE ("Price") versus KEY_MATERIAL_PRICE ("MatPrice").
        /// </summary>
        public static readonly string KEY_MATERIAL_ITEM_NR = "MatItemNr";
        public static readonly string KEY_MATERIAL_SUPPLIER = "MatSupplier";
        public static readonly string KEY_MATERIAL_QUANTITY = "MatQuantity";
        public static readonly string KEY_MATERIAL_PRICE = "MatPrice";
        public static readonly string KEY_MATERIAL_TOTAL = "MatTotal";
        public static readonly string KEY_MATERIAL_AGREED_PRICE = "MatAgreedPrice";

        public static readonly string KEY_RATE = "Rate";

        public static readonly string KEY_REJECT_REASON = "RejectReason";
        public static readonly string KEY_FIXED_PRICE = "FixedPrice";

        /// <summary>
        /// Each signature key comes in two spellings that differ only by an underscore:
        /// "CustomerSignature" and "Customer_Signature", then "UserSignature" and "User_Signature".
        /// They are different XML names, so a value stored under one is not found under the other.
        /// </summary>
        public static readonly string KEY_CUSTOMER_SIGNATURE = "CustomerSignature";
        public static readonly string KEY_CUSTOMER_SIGNATURE2 = "Customer_Signature";
        public static readonly string KEY_USER_SIGNATURE = "UserSignature";
        public static readonly string KEY_USER_SIGNATURE2 = "User_Signature";

        public static readonly string KEY_PRICE = "Price";
        public static readonly string KEY_SUM = "Sum";
        public static readonly string KEY_ACCEPTED = "Accepted";

        /// <summary>
        /// These keys name quote totals. VAT, discount and markup each have a key of their own,
        /// separate from the including-VAT totals below.
        /// </summary>
        public static readonly string KEY_HOURS_AND_COSTS_TOTAL = "HoursAndCostsTotal";
        public static readonly string KEY_QUOTE_TOTAL = "QuoteTotal";
        public static readonly string KEY_QUOTE_VAT = "QuoteVAT";
        public static readonly string KEY_DISCOUNT = "Discount";
        public static readonly string KEY_MARKUP = "Markup";
        public static readonly string KEY_QUOTE_TOTAL_INCLUDING_VAT = "QuoteTotalIncludingVAT";
        public static readonly string KEY_FIXED_PRICE_INCLUDING_VAT = "FixedPriceIncludingVAT";

        public static readonly string KEY_GROUPINGS = "Groupings";
        public static readonly string KEY_GROUPINGS_TOTAL = "GroupingsTotal";

        public static readonly string KEY_DEFECT_DESCRIPTION = "DefectDescription";
        public static readonly string KEY_DEPARTMENT_LABEL = "Department_Label";
        public static readonly string KEY_OUR_REFERENCE_LABEL = "OurReference_Label";
        public static readonly string KEY_VALID_UNTIL_LABEL = "ValidUntil_Label";
        public static readonly string KEY_VALID_UNTIL = "ValidUntil";
        public static readonly string KEY_TERMS_OF_PAYMENT_ID = "TermsOfPaymentId";
        public static readonly string KEY_TERMS_OF_PAYMENT = "TermsOfPayment";
        public static readonly string KEY_TERMS_OF_PAYMENT_HTML = "TermsOfPaymentHtml";
        public static readonly string KEY_DEPARTMENT = "Department";
        public static readonly string KEY_MACHINE_OWNER = "MachineOwner";
        public static readonly string KEY_DISPLAY_ORDER_NUMBER = "DisplayOrderNumber";
        public static readonly string KEY_DISPLAY_QUOTE_NUMBER = "DisplayQuoteNumber";

        // XML KEY Settings
        public static readonly string KEY_SHOW_PRICES = "ShowPrices";
        /// <summary>
        /// Go by the texts: KEY_SHOW_SUPPLIERS holds the singular "ShowSupplier", and
        /// KEY_SHOW_MERGEITEMS holds "MergeItems" with no "Show" prefix. A setting is only found by
        /// these exact strings.
        /// </summary>
        public static readonly string KEY_SHOW_SUPPLIERS = "ShowSupplier";
        public static readonly string KEY_SHOW_DATES = "ShowDates";
        public static readonly string KEY_SHOW_ITEM_NUMBER = "ShowItemNumber";
        public static readonly string KEY_SHOW_START_FINISH = "ShowStartFinish";
        public static readonly string KEY_SHOW_PARTICIPANTS = "ShowParticipants";
        public static readonly string KEY_SHOW_TOTALS = "ShowTotals";
        public static readonly string KEY_SHOW_MERGEITEMS = "MergeItems";
        public static readonly string KEY_SHOW_HEADER = "Show_Header";
        public static readonly string KEY_SHOW_EQUIPMENT_NUMBER = "ShowEquipmentNumber";
        public static readonly string KEY_SHOW_ACTION_PLAN = "ShowActionPlan";
        public static readonly string KEY_SHOW_TASK_ID = "ShowTaskId";
        public static readonly string KEY_HIDE_DESCRIPTION_DATE = "HideDescriptionDate";
        public static readonly string KEY_DEFAULT_VAT_RATE = "DefaultVATRate";

        // XML KEY Settings Labels
        public static readonly string KEY_PRICES = "Prices";
        /// <summary>
        /// KEY_SUPPLIERS holds the singular "Supplier". KEY_TOTALS holds "Totals", the same text as
        /// TAG_TOTALS.
        /// </summary>
        public static readonly string KEY_SUPPLIERS = "Supplier";
        public static readonly string KEY_DATES = "Dates";
        public static readonly string KEY_ITEM_NUMBER = "ItemNumber";
        public static readonly string KEY_START_FINISH = "StartFinish";
        public static readonly string KEY_TOTALS = "Totals";

        // Signature
        public static readonly string KEY_ORDER_DATE = "OrderDate";
        /// <summary>
        /// As with the signature keys, each date exists in an underscore form
        /// ("Customer_Signature_Date") and a joined form ("CustomerSignatureDate"). The four are
        /// distinct names.
        /// </summary>
        public static readonly string KEY_CUSTOMER_SIGNATURE_DATE = "Customer_Signature_Date";
        public static readonly string KEY_USER_SIGNATURE_DATE = "User_Signature_Date";
        public static readonly string KEY_CUSTOMER_SIGNATURE_DATE2 = "CustomerSignatureDate";
        public static readonly string KEY_USER_SIGNATURE_DATE2 = "UserSignatureDate";
        public static readonly string KEY_SIGNED = "Signed";
        public static readonly string KEY_LAST_WRITE_TIME = "LastWriteTime";

        public static readonly string KEY_DOC_DATE = "DocDate";

        public static readonly string KEY_INFO = "Info";
        public static readonly string KEY_UNIT = "Unit";
        /// <summary>
        /// KEY_DATA_TYPE holds "Datatype" and KEY_TASK_DATATYPE holds "DataType". They differ only
        /// in the capital T, which is enough to make two different XML names. A comparison with
        /// StringComparison.OrdinalIgnoreCase would treat them as one.
        /// </summary>
        public static readonly string KEY_DATA_TYPE = "Datatype";
        public static readonly string KEY_STATE = "State";

        public static readonly string KEY_SHOW_TIME = "ShowTime";
        public static readonly string KEY_CONTENT = "Content";
        public static readonly string KEY_NAME = "Name";
        public static readonly string KEY_FILE_PATH = "FilePath";

        /// <summary>
        /// These first three texts equal KeyTravelLogPurpose, KeyTravelLogFrom and KeyTravelLogTo
        /// at the top of the class.
        /// </summary>
        public static readonly string KEY_TRAVEL_LOG_PURPOSE = "TravelLogPurpose";
        public static readonly string KEY_TRAVEL_LOG_FROM = "TravelLogAddressFrom";
        public static readonly string KEY_TRAVEL_LOG_TO = "TravelLogAddressTo";
        public static readonly string KEY_TRAVEL_LOG_PASSENGERS = "TravelLogPassengers";

        /// <summary>
        /// KEY_SHORT_CIRCUIT_VALUES and KEY_SITE_DATA hold the same texts as
        /// TAG_SHORT_CIRCUIT_VALUES and TAG_SITE_DATA. KEY_INSTALLATION below also equals
        /// TAG_INSTALLATION.
        /// </summary>
        public static readonly string KEY_SHORT_CIRCUIT_VALUES = "ShortCircuitValues";
        public static readonly string KEY_SITE_DATA = "SiteData";
        public static readonly string KEY_DATE_NEW_INSTALLATION = "DateNewInstallation";

        public static readonly string KEY_INSTALLATION = "Installation";
        public static readonly string KEY_INSTALLATION_NUMBER = "InstallationNo";
        public static readonly string KEY_INSTALLATION_NOTICE = "InstallationNotice";
        public static readonly string KEY_INSTALLATION_ID = "InstallationID";
        public static readonly string KEY_INSTALLATION_NAME = "InstallationName";
        public static readonly string KEY_INSTALLATION_BACKOFFICE_ID = "InstallationBackofficeID";
        public static readonly string KEY_TRAVEL_LOG_TRAILER_KM = "TravelLogTrailerKm";
        /// <summary>
        /// Its text is "TravelLogTrailerComment". Lookups must use that string, whatever the field
        /// is called.
        /// </summary>
        public static readonly string KEY_TRAVEL_LOG_COMMENT = "TravelLogTrailerComment";
        public static readonly string KEY_TRAVEL_LOG_BAD_ROAD_KM = "TravelLogBadRoadKm";
        public static readonly string KEY_TRAVEL_LOG_INFO = "TravelLogInfo";
        public static readonly string KEY_START_TIME = "StartTime";
        public static readonly string KEY_END_TIME = "EndTime";
        public static readonly string KEY_START_DATE_TIME = "StartDateTime";
        public static readonly string KEY_END_DATE_TIME = "EndDateTime";
        public static readonly string KEY_DATE_LASTCHANGED = "DateLastChanged";
        public static readonly string KEY_ORDER_NUMBER = "OrderNumber";

        public static readonly string KEY_DESCRIPTION_DATE = "DescriptionDate";
        public static readonly string KEY_TEXT = "Text";
        public static readonly string KEY_HANDYMAN_NO = "HandymanNo";
        public static readonly string KEY_FREE_ORDER = "FreeOrder";
        public static readonly string KEY_SHOW_PARTICIPANT_NUMBER = "ShowParticipantNumber";
        public static readonly string KEY_MAIN_PARTICIPANT_NAME = "MainParticipantName";

        /// <summary>
        /// Each label key here equals the matching category key further down (KEY_CATEGORY0 to
        /// KEY_CATEGORY999) with "_Label" appended. For example, "Category10" becomes
        /// "Category10_Label".
        /// </summary>
        public static readonly string KEY_CATEGORY0_LABEL = "Category0_Label";
        public static readonly string KEY_CATEGORY1_LABEL = "Category1_Label";
        public static readonly string KEY_CATEGORY10_LABEL = "Category10_Label";
        public static readonly string KEY_CATEGORY999_LABEL = "Category999_Label";
        /// <summary>
        /// For each grouping index 1 to 3 there are four keys: the label key "GroupingN_Label",
        /// this values key "GroupingN_Values", the plain "GroupingN" and the flag "UseGroupingN".
        /// For index 2 these are "Grouping2_Label", "Grouping2_Values", "Grouping2" and
        /// "UseGrouping2".
        /// </summary>
        public static readonly string KEY_GROUPING1_VALUES = "Grouping1_Values";
        public static readonly string KEY_GROUPING2_VALUES = "Grouping2_Values";
        public static readonly string KEY_GROUPING3_VALUES = "Grouping3_Values";
        public static readonly string KEY_HIDE_PRICES = "HidePrices";
        public static readonly string KEY_NEW_PARTICIPANTS = "NewParticipants";
        public static readonly string KEY_EMPLOYEE_NAME = "EmployeeName";
        public static readonly string KEY_EMPLOYEE_ID = "EmployeeID";
        public static readonly string KEY_EMPLOYEE_BACK_OFFICE_ID = "EmployeeBackOfficeID";
        public static readonly string KEY_PURCHASED = "Purchased";
        public static readonly string KEY_GROUPING1 = "Grouping1";
        public static readonly string KEY_GROUPING2 = "Grouping2";
        public static readonly string KEY_GROUPING3 = "Grouping3";
        public static readonly string KEY_USE_GROUPING1 = "UseGrouping1";
        public static readonly string KEY_USE_GROUPING2 = "UseGrouping2";
        public static readonly string KEY_USE_GROUPING3 = "UseGrouping3";

        public static readonly string KEY_PRICE_AMOUNT = "PriceAmount";
        public static readonly string KEY_PRICE_INCLUDES_VAT = "PriceIncludesVAT";
        public static readonly string KEY_CUSTOMER_PRICE = "CustomerPrice";
        public static readonly string KEY_AMOUNT = "Amount";
        public static readonly string KEY_VAT_RATE = "VATRate";
        public static readonly string KEY_KM = "Km";
        public static readonly string KEY_RATE_REQUIRED = "RateRequired";

        public static readonly string KEY_ARTICLE_HEADER = "ArticleHeader";
        public static readonly string KEY_ARTICLE_NUMBER = "ArticleNumber";
        public static readonly string KEY_ARTICLE_NUMBER2 = "ArticleNumber2";
        /// <summary>
        /// KEY_ARTICLE_CATEGORY and KEY_CATEGORY below both hold "Category", so they are
        /// interchangeable by value.
        /// </summary>
        public static readonly string KEY_ARTICLE_CATEGORY = "Category";
        public static readonly string KEY_ARTICLE_DESCRIPTION = "ArticleDescription";
        public static readonly string KEY_ARTICLE_UNIT = "ArticleUnit";
        public static readonly string KEY_ARTICLE_PRICE = "ArticlePrice";
        public static readonly string KEY_ORDER_UNIT = "OrderUnit";
        public static readonly string KEY_SHOW_PRICE = "ShowPrice";
        public static readonly string KEY_SHOW_SUM = "ShowSum";

        /// <summary>
        /// The four texts form two pairs that differ only in the case of the N: "Varenummer" with
        /// "VareNummer", and "Varenummer2" with "VareNummer2". XML treats each pair as two names.
        /// Which field is used therefore decides which spelling is matched.
        /// </summary>
        public static readonly string KEY_VARENUMMER_SMALLLETTERS = "Varenummer";
        public static readonly string KEY_VARENUMMER2_SMALLLETTERS = "Varenummer2";
        public static readonly string KEY_VARENUMMER = "VareNummer";
        public static readonly string KEY_VARENUMMER2 = "VareNummer2";
        public static readonly string KEY_CATEGORY = "Category";
        public static readonly string KEY_PRIS = "Pris";
        public static readonly string KEY_KOST_PRIS = "KostPris";
        public static readonly string KEY_ENHET = "Enhet";
        public static readonly string KEY_BESTILLING_ENHET = "BestillingsEnhet";
        public static readonly string KEY_CATEGORY0 = "Category0";
        public static readonly string KEY_CATEGORY1 = "Category1";
        public static readonly string KEY_CATEGORY10 = "Category10";
        public static readonly string KEY_CATEGORY999 = "Category999";

        public static readonly string KEY_QUANTITY = "Quantity";
        public static readonly string KEY_MINIMUM = "Minimum";
        public static readonly string KEY_MAXIMUM = "Maximum";

        public static readonly string KEY_TYPE = "Type";
        public static readonly string KEY_TIME = "Time";
        public static readonly string KEY_SALARY_CODE_NAME = "SalaryCodeName";
        public static readonly string KEY_CUSTOMER_NAME = "CustomerName";

        /// <summary>
        /// Each total key has an icon key below with the same leading word: Travel, Work, Break,
        /// Holiday, Sickness and Day. KEY_END_DAY_ICON has no total counterpart.
        /// </summary>
        public static readonly string KEY_TOTAL_TRAVEL_TIME = "TotalTravelTime";
        public static readonly string KEY_TOTAL_WORK_TIME = "TotalWorkTime";
        public static readonly string KEY_TOTAL_BREAK_TIME = "TotalBreakTime";
        public static readonly string KEY_TOTAL_HOLIDAY_TIME = "TotalHolidayTime";
        public static readonly string KEY_TOTAL_SICKNESS_TIME = "TotalSicknessTime";
        public static readonly string KEY_TOTAL_DAY_TIME = "TotalDayTime";

        public static readonly string KEY_TRAVEL_ICON = "TravelIcon";
        public static readonly string KEY_WORK_ICON = "WorkIcon";
        public static readonly string KEY_BREAK_ICON = "BreakIcon";
        public static readonly string KEY_HOLIDAY_ICON = "HolidayIcon";
        public static readonly string KEY_SICKNESS_ICON = "SicknessIcon";
        public static readonly string KEY_DAY_ICON = "DayIcon";
        public static readonly string KEY_END_DAY_ICON = "EndDayIcon";
        /// <summary>
        /// The stored text is "SingleModel", and any lookup must use exactly that string.
        /// </summary>
        public static readonly string KEY_SINGLE_MODE = "SingleModel";

        public static readonly string KEY_TIMERS_TYPE = "TimersType";

        public static readonly string KEY_SHOW_HOLIDAYS = "ShowHolidays";
        public static readonly string KEY_SHOW_SICKNESS = "ShowSickness";

        public static readonly string KEY_SALARY_CODE_LABEL = "SalaryCodeLabel";
        public static readonly string KEY_TOTAL_LABEL = "TotalLabel";
        public static readonly string KEY_ACCUMULATED_HOURS_LABEL = "AccumulatedHoursLabel";
        public static readonly string KEY_OTHER_HOURS_LABEL = "OtherHoursLabel";
        public static readonly string KEY_AMOUNT_LABEL = "AmountLabel";
        public static readonly string KEY_KILOMETERS_LABEL = "KilometersLabel";
        /// <summary>
        /// There are seven label keys, Monday through Sunday. Each equals the matching day key
        /// below with "Label" appended and no underscore, so "Monday" becomes "MondayLabel".
        /// </summary>
        public static readonly string KEY_MONDAY_LABEL = "MondayLabel";
        public static readonly string KEY_TUESDAY_LABEL = "TuesdayLabel";
        public static readonly string KEY_WEDNESDAY_LABEL = "WednesdayLabel";
        public static readonly string KEY_THURSDAY_LABEL = "ThursdayLabel";
        public static readonly string KEY_FRIDAY_LABEL = "FridayLabel";
        public static readonly string KEY_SATURDAY_LABEL = "SaturdayLabel";
        public static readonly string KEY_SUNDAY_LABEL = "SundayLabel";

        public static readonly string KEY_SALARY_CODES = "SalaryCodes";
        public static readonly string KEY_SALARY_CODE = "SalaryCode";
        /// <summary>
        /// KEY_SUMMARY_TOTAL holds the bare "Total". This differs from KEY_TOTAL ("Total_Label")
        /// and KEY_TOTAL_LABEL ("TotalLabel").
        /// </summary>
        public static readonly string KEY_SUMMARY_TOTAL = "Total";
        public static readonly string KEY_ACCUMULATED_HOURS = "AccumulatedHours";
        public static readonly string KEY_OTHER_HOURS = "OtherHours";
        public static readonly string KEY_KILOMETERS = "Kilometers";
        public static readonly string KEY_METERNO = "MeterNo";
        public static readonly string KEY_DAYS = "Days";
        public static readonly string KEY_MONDAY = "Monday";
        public static readonly string KEY_TUESDAY = "Tuesday";
        public static readonly string KEY_WEDNESDAY = "Wednesday";
        public static readonly string KEY_THURSDAY = "Thursday";
        public static readonly string KEY_FRIDAY = "Friday";
        public static readonly string KEY_SATURDAY = "Saturday";
        public static readonly string KEY_SUNDAY = "Sunday";

        public static readonly string KEY_EQUIPMENT = "Equipment";
        public static readonly string KEY_SERVICE_FROM = "ServiceForm";
        public static readonly string KEY_STATUS = "Status";
        public static readonly string KEY_COMMENT = "Comment";
        public static readonly string KEY_MEASURING_VALUE = "MeasuringValue";
        public static readonly string KEY_MEASURING_UNIT = "MeasuringUnit";
        public static readonly string KEY_DISCREPANCY = "Discrepancy";
        public static readonly string KEY_DISCREPANCY_ID = "DiscrepancyID";
        public static readonly string KEY_ID_ORDER_TASK = "ID_OrderTask";
        public static readonly string KEY_FR_ORDRE = "FR_Ordre";
        public static readonly string KEY_FR_TASK_TYPE = "FR_TaskType";
        public static readonly string KEY_FR_INSTALLATION = "FR_Installation";
        public static readonly string KEY_FR_DISCREPANCY_TYPE = "FR_DiscrepancyType";
        /// <summary>
        /// The text is "PopupPosition", not "Position". The lookup key is this full string.
        /// </summary>
        public static readonly string KEY_POSITION = "PopupPosition";
        public static readonly string KEY_EQUIPMENT_BACKOFFICE_ID = "EquipmentBackofficeID";
        public static readonly string KEY_EQUIPMENT_NAME = "EquipmentName";
        public static readonly string KEY_EQUIPMENT_MANUFACTURER = "EquipmentManufacturer";
        public static readonly string KEY_EQUIPMENT_MODEL = "EquipmentModel";
        public static readonly string KEY_EQUIPMENT_SERIALNO = "EquipmentSerialNumber";
        public static readonly string KEY_SERVICE_FORM_NAME = "ServiceFormName";
        public static readonly string KEY_PICTURE_FILE = "PictureFile";

        public static readonly string KEY_TASK_STATUS = "TaskStatus";
        public static readonly string KEY_TASK_RESULT = "Result";
        public static readonly string KEY_TASK_DATATYPE = "DataType";
        public static readonly string KEY_SITE_EQUIPMENT = "SiteEquipment";
        public static readonly string KEY_CHECK = "Check";
        public static readonly string KEY_ACTION_DESCRIPTION = "ActionDescription";
        public static readonly string KEY_ACTION_DATE = "ActionDate";
        public static readonly string KEY_SIGNATURE = "Signature";
        public static readonly string KEY_PRICE_OPTION = "PriceOption";
        public static readonly string KEY_TASK_DATE = "TaskDate";
        public static readonly string KEY_TASK_ID = "TaskId";
        public static readonly string KEY_DISTRIBUTION = "Distribution";
        public static readonly string KEY_FEED_FROM = "FeedFrom";
        /// <summary>
        /// Each of the four value keys has a companion key formed by appending "Type", for example
        /// "IkMax" with "IkMaxType". This gives eight names in all.
        /// </summary>
        public static readonly string KEY_IK_MAX = "IkMax";
        public static readonly string KEY_IK_MAX_TYPE = "IkMaxType";
        public static readonly string KEY_IK_MIN = "IkMin";
        public static readonly string KEY_IK_MIN_TYPE = "IkMinType";
        public static readonly string KEY_IJ_MAX = "IjMax";
        public static readonly string KEY_IJ_MAX_TYPE = "IjMaxType";
        public static readonly string KEY_IJ_MIN = "IjMin";
        public static readonly string KEY_IJ_MIN_TYPE = "IjMinType";
        public static readonly string KEY_MEASURED = "Measured";
        public static readonly string KEY_SPECIFIED = "Specified";
        public static readonly string KEY_CALCULATED = "Calculated";
        public static readonly string KEY_SYSTEM_VOLTAGE_FREQUENCY = "SystemVoltageFrequency";
        public static readonly string KEY_SYSTEM_VOLTAGE = "SystemVoltage";
        public static readonly string KEY_SYSTEM_FREQUENCY = "SystemFrequency";
        public static readonly string KEY_FEEDER_CABLE = "FeederCable";
        public static readonly string KEY_FEED_LINE = "FeedLine";
        public static readonly string KEY_FEED_LINE_TYPE = "FeedLineType";
        public static readonly string KEY_DISTRIBUTING_SYSTEM = "DistributingSystem";
        public static readonly string KEY_FRONT_PROTECTION = "FrontProtection";
        public static readonly string KEY_EARTH_ELECTRODE_TYPE = "EarthElectrodeType";
        public static readonly string KEY_CONNECTION_PLACE = "ConnectionPlace";
        public static readonly string KEY_CIRCUIT_NO = "CircuitNo";
        public static readonly string KEY_PROTECTION = "Protection";
        public static readonly string KEY_PROTECTION_TYPE = "ProtectionType";
        public static readonly string KEY_PROTECTION_NOMINAL_CURRENT = "ProtectionNominalCurrent";
        public static readonly string KEY_PROTECTION_CHARACTERISTIC = "ProtectionCharacteristic";
        public static readonly string KEY_PROTECTION_FRONT = "ProtectionFront";
        public static readonly string KEY_CABLE = "Cable";
        public static readonly string KEY_IN_A = "InA";
        public static readonly string KEY_CHARACTERISTIC = "Characteristic";
        public static readonly string KEY_SIZE = "Size";
        public static readonly string KEY_LENGTH = "Length";
        /// <summary>
        /// Its text is "RefInstallMethod". KEY_CABLE_REF_INSTALL_METHOD further down is the
        /// shorter, different "CableRefInst".
        /// </summary>
        public static readonly string KEY_REF_INSTALL_METOD = "RefInstallMethod";
        public static readonly string KEY_TERMINAL_STRIP_NUMBER = "TerminalStripNo";
        public static readonly string KEY_BREAKER = "Breaker";
        /// <summary>
        /// "kA" begins with a lowercase letter. Case matters in XML names, so "KA" would not match
        /// it.
        /// </summary>
        public static readonly string KEY_KA = "kA";
        public static readonly string KEY_CABLE_SIZE = "CableSize";
        public static readonly string KEY_CABLE_LENGTH = "CableLength";
        public static readonly string KEY_CABLE_REF_INSTALL_METHOD = "CableRefInst";
        public static readonly string KEY_TERMINAL_STRIP = "TerminalStrip";
        public static readonly string KEY_EARTHLEAKAGE_DROPOUT_CURRENT = "EarthLeakageBreakerDropOutCurrent";
        public static readonly string KEY_LEVEL = "Level";
        public static readonly string KEY_ACTIVATE_SUBITEMS_VALUE = "ActivateSubitemsValue";
        public static readonly string KEY_DONT_PRINT_NOTRELEVANT = "DontPrintNotRelevant";

	    /// <summary>
	    /// Booleans are stored as the texts "1" and "0". VALUE_EMPTY holds the same "0" as
	    /// VALUE_FALSE, so a stored "0" alone cannot show which of the two was meant. IntValueFalse
	    /// is the int 0 that goes with the "0" text.
	    /// </summary>
	    public static readonly string VALUE_TRUE = "1";
	    public static readonly string VALUE_FALSE = "0";
	    public static readonly string VALUE_EMPTY = "0";
	    public static readonly int IntValueFalse = 0;
	    
	    /// <summary>
	    /// The two values are different (0.0 and -1.0), so code can tell them apart with ==. Both
	    /// are exactly representable as doubles, so that equality test is exact.
	    /// </summary>
	    public static readonly double EMPTY_CALC_VAT_RATE =  0.0;
	    public static readonly double NEGATIVE_CALC_VAT_RATE =  -1.0;

	    /// <summary>
	    /// Multiplying the two gives 0.25 × 100.0 = 25.0. Going the other way, 25.0 / 100.0 gives
	    /// back 0.25.
	    /// </summary>
	    public static readonly double CALC_VAT_RATE = 0.25;
	    public static readonly double CALC_VAT_RATE_COEFFICIENT =  100.0;

        //Groupings
	    public static readonly string GROUPING_FORMAT = "{0} - {1}";

		//Attacment name
        public static readonly string FILE_TEMPLATE_PREFIX = "\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\";
		/// <summary>
		/// FILE_LOGO and ASSET_LOGO_FILE_NAME hold the same "logo.png". These names already include
		/// their extension, so IMAGE_EXTENSION must not be appended again.
		/// </summary>
		public static readonly string FILE_LOGO = "logo.png";
        /// <summary>
        /// The four signature file names are all different, so the customer and user images, and
        /// their checklist versions, can share one directory without overwriting each other.
        /// </summary>
        public static readonly string FILE_CUSTOMER_SIGNATURE = "CustomerSignature.png";
        public static readonly string FILE_USER_SIGNATURE = "UserSignature.png";
        public static readonly string FILE_CHECKLIST_CUSTOMER_SIGNATURE = "ChecklistCustomerSignature.png";
        public static readonly string FILE_CHECKLIST_USER_SIGNATURE = "ChecklistUserSignature.png";
		public static readonly string ASSET_LOGO_FILE_NAME = "logo.png";

		/// <summary>
		/// These are namespace prefixes. Under XML Namespaces, "xml" is reserved and always bound
		/// to its fixed namespace, so it must not be declared to point anywhere else. "xsi", "xsd"
		/// and "soap" are ordinary prefixes, conventionally bound to the three URIs below.
		/// </summary>
		public static readonly string ATTRIBUTE_XML = "xml";
		public static readonly string ATTRIBUTE_XMLNS_XSI = "xsi";
		public static readonly string ATTRIBUTE_XMLNS_XSD = "xsd";
		public static readonly string ATTRIBUTE_XMLNS_SOAP = "soap";
		/// <summary>
		/// These are the standard XML Schema instance and XML Schema namespace names. A namespace
		/// name is compared as an exact string and is not fetched over the network. Any changed
		/// character yields a different namespace.
		/// </summary>
		public static readonly string URL_XML_SCHEMA_INSTANCE = "http://www.w3.org/2001/XMLSchema-instance";
		public static readonly string URL_XML_SCHEMA = "http://www.w3.org/2001/XMLSchema";
		/// <summary>
		/// This is the SOAP 1.1 envelope namespace name. Like the two above, it must match
		/// character for character to be recognised.
		/// </summary>
		public static readonly string URL_ENVELOPE = "http://schemas.xmlsoap.org/soap/envelope/";
		/// <summary>
		/// This text holds only the pseudo-attributes of an XML declaration, in single quotes. A
		/// full declaration is "&lt;?xml " + VERSION + "?&gt;", and it must be the very first thing
		/// in the document. The declared UTF-8 must match the bytes actually written.
		/// standalone='yes' states that the document does not rely on external markup declarations.
		/// </summary>
		public static readonly string VERSION = "version='1.0' encoding='UTF-8' standalone='yes'";

		#endregion
    }
}
