/*
 * Reads a flat Settings XML document into one object via XmlSerializer, with one property per
 * child element. The settings cover connection, email, salary-code, purchase-order and display
 * preferences. Element names match the property names exactly and are case-sensitive. Any element
 * missing from the file leaves its property at the CLR default (null, 0 or false), so an absent
 * key cannot be told apart from a stored zero or false. Unlike the history models, this class has
 * no ErrorMessage and no HasData, and one malformed number or boolean makes Deserialize throw for
 * the whole object.
 */
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.Migration
{
    [XmlRoot(ElementName = "Settings")]
    public class MigrateFromOldClientSPModel
    {
        /// <summary>
        /// The IP and alternate address are strings, so no format check happens at deserialization.
        /// </summary>
        [XmlElement(ElementName = "KEY_CONNECTION_IP")]
        public string KEY_CONNECTION_IP { get; set; }

        /// <summary>
        /// Ports are int: an empty KEY_CONNECTION_PORT element throws, and a missing one gives port
        /// 0.
        /// </summary>
        [XmlElement(ElementName = "KEY_CONNECTION_PORT")]
        public int KEY_CONNECTION_PORT { get; set; }

        [XmlElement(ElementName = "KEY_ALT_ADDRESS")]
        public string KEY_ALT_ADDRESS { get; set; }

        [XmlElement(ElementName = "KEY_ALT_PORT")]
        public int KEY_ALT_PORT { get; set; }

        [XmlElement(ElementName = "KEY_LAST_PASSWORD")]
        public string KEY_LAST_PASSWORD { get; set; }

        [XmlElement(ElementName = "KEY_GPS_TRAVEL_LOG_PASSWORD")]
        public string KEY_GPS_TRAVEL_LOG_PASSWORD { get; set; }

        /// <summary>
        /// bool elements accept only true, false, 1 or 0, parsed case-sensitively, so True or yes
        /// throws during deserialization.
        /// </summary>
        [XmlElement(ElementName = "KEY_EMAIL_DEFAULT_CREDENTIALS")]
        public bool KEY_EMAIL_DEFAULT_CREDENTIALS { get; set; }

        [XmlElement(ElementName = "KEY_USE_EXTERNAL_CLIENT")]
        public bool KEY_USE_EXTERNAL_CLIENT { get; set; }

        [XmlElement(ElementName = "KEY_EMAIL_EMAIL")]
        public string KEY_EMAIL_EMAIL { get; set; }

        [XmlElement(ElementName = "KEY_EMAIL_SERVER")]
        public string KEY_EMAIL_SERVER { get; set; }

        /// <summary>
        /// KEY_EMAIL_PORT follows the same int rule as the connection ports.
        /// </summary>
        [XmlElement(ElementName = "KEY_EMAIL_PORT")]
        public int KEY_EMAIL_PORT { get; set; }

        [XmlElement(ElementName = "KEY_EMAIL_USERNAME")]
        public string KEY_EMAIL_USERNAME { get; set; }

        [XmlElement(ElementName = "KEY_EMAIL_PASSWORD")]
        public string KEY_EMAIL_PASSWORD { get; set; }

        [XmlElement(ElementName = "KEY_EMAIL_ENABLE_SSL")]
        public bool KEY_EMAIL_ENABLE_SSL { get; set; }

        /// <summary>
        /// The store, supplier and later id fields are int. A value outside the Int32 range throws
        /// an overflow error rather than wrapping.
        /// </summary>
        [XmlElement(ElementName = "KEY_LAST_USED_STORE")]
        public int KEY_LAST_USED_STORE { get; set; }

        [XmlElement(ElementName = "KEY_SUPPLIER")]
        public int KEY_SUPPLIER { get; set; }

        [XmlElement(ElementName = "KEY_STORE")]
        public int KEY_STORE { get; set; }

        [XmlElement(ElementName = "KEY_GPS_TRAVEL_LOG_LOGIN")]
        public string KEY_GPS_TRAVEL_LOG_LOGIN { get; set; }

        [XmlElement(ElementName = "KEY_GPS_TRAVEL_LOG_CUSTOMER_ID")]
        public int KEY_GPS_TRAVEL_LOG_CUSTOMER_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_REMOVE_DOCUMENT_OPTION")]
        public bool KEY_LAST_USED_REMOVE_DOCUMENT_OPTION { get; set; }

        [XmlElement(ElementName = "KEY_SHOW_USED_TRIPS")]
        public bool KEY_SHOW_USED_TRIPS { get; set; }

        /// <summary>
        /// Salary-code and income-category ids are int, so a missing element reads as 0, the same
        /// as a stored 0.
        /// </summary>
        [XmlElement(ElementName = "KEY_LAST_USED_TRAVEL_TIMER_SALARY_CODE_ID")]
        public int KEY_LAST_USED_TRAVEL_TIMER_SALARY_CODE_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_WORK_TIMER_SALARY_CODE_ID")]
        public int KEY_LAST_USED_WORK_TIMER_SALARY_CODE_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_BREAK_TIMER_SALARY_CODE_ID")]
        public int KEY_LAST_USED_BREAK_TIMER_SALARY_CODE_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_MILEAGE_SALARY_CODE_ID")]
        public int KEY_LAST_USED_MILEAGE_SALARY_CODE_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_TRAVEL_TIMER_INCOME_CATEGORY_ID")]
        public int KEY_LAST_USED_TRAVEL_TIMER_INCOME_CATEGORY_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_WORK_TIMER_INCOME_CATEGORY_ID")]
        public int KEY_LAST_USED_WORK_TIMER_INCOME_CATEGORY_ID { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_BREAK_TIMER_INCOME_CATEGORY_ID")]
        public int KEY_LAST_USED_BREAK_TIMER_INCOME_CATEGORY_ID { get; set; }

        /// <summary>
        /// This element and three below it (LAST_USED_EQUIPMENT_ID, DEFAULT_START_IS_PREVIOUS_STOP,
        /// NAME_CHECKLIST_WITH_TIMESTAMP) have no KEY_ prefix. Their ElementName must stay as
        /// written, or those values silently read as defaults.
        /// </summary>
        [XmlElement(ElementName = "PERSONAL_APPOINTMENTS_ENABLED")]
        public bool PERSONAL_APPOINTMENTS_ENABLED { get; set; }

        [XmlElement(ElementName = "KEY_LAST_USED_OFFICIAL_IN_CHARGE")]
        public int KEY_LAST_USED_OFFICIAL_IN_CHARGE { get; set; }

        [XmlElement(ElementName = "KEY_SHOW_DONE_EVENTS")]
        public bool KEY_SHOW_DONE_EVENTS { get; set; }

        [XmlElement(ElementName = "KEY_SHOW_DISMISSED_EVENTS")]
        public bool KEY_SHOW_DISMISSED_EVENTS { get; set; }

        [XmlElement(ElementName = "KEY_EQUIPMENT_REPORT_SHOW_ONLY_DISCREPANCIES")]
        public bool KEY_EQUIPMENT_REPORT_SHOW_ONLY_DISCREPANCIES { get; set; }

        [XmlElement(ElementName = "KEY_EQUIPMENT_REPORT_SHOW_ACTION_PLAN")]
        public bool KEY_EQUIPMENT_REPORT_SHOW_ACTION_PLAN { get; set; }

        [XmlElement(ElementName = "LAST_USED_EQUIPMENT_ID")]
        public int LAST_USED_EQUIPMENT_ID { get; set; }

        [XmlElement(ElementName = "DEFAULT_START_IS_PREVIOUS_STOP")]
        public bool DEFAULT_START_IS_PREVIOUS_STOP { get; set; }

        [XmlElement(ElementName = "NAME_CHECKLIST_WITH_TIMESTAMP")]
        public bool NAME_CHECKLIST_WITH_TIMESTAMP { get; set; }

        [XmlElement(ElementName = "KEY_EQUIPMENT_FILTER")]
        public int KEY_EQUIPMENT_FILTER { get; set; }

        [XmlElement(ElementName = "KEY_ORDER_LIST_GROUPING")]
        public int KEY_ORDER_LIST_GROUPING { get; set; }

        [XmlElement(ElementName = "KEY_COLLAPSE_ORDER_LIST_BY_DEFAULT")]
        public bool KEY_COLLAPSE_ORDER_LIST_BY_DEFAULT { get; set; }

        /// <summary>
        /// This element name mixes upper and lower case, and XML names are case-sensitive, so it
        /// must match this spelling exactly.
        /// </summary>
        [XmlElement(ElementName = "KEY_SETTING_PREFIX_OrderMaterialSearchFragment")]
        public string KEY_SETTING_PREFIX_OrderMaterialSearchFragment { get; set; }

        /// <summary>
        /// The display mode is kept as raw text, and nothing in this class validates it.
        /// </summary>
        [XmlElement(ElementName = "KEY_MATERIAL_LIST_DISPLAY_MODE")]
        public string KEY_MATERIAL_LIST_DISPLAY_MODE { get; set; }

        [XmlElement(ElementName = "KEY_DEFAULT_SALARY_CODE_KM_ABAX")]
        public int KEY_DEFAULT_SALARY_CODE_KM_ABAX { get; set; }

        [XmlElement(ElementName = "KEY_DEFAULT_SALARY_CODE_PARKING")]
        public int KEY_DEFAULT_SALARY_CODE_PARKING { get; set; }

        [XmlElement(ElementName = "KEY_DEFAULT_SALARY_CODE_TOLL_ROAD")]
        public int KEY_DEFAULT_SALARY_CODE_TOLL_ROAD { get; set; }

        [XmlElement(ElementName = "KEY_DEFAULT_SALARY_CODE_FERRY")]
        public int KEY_DEFAULT_SALARY_CODE_FERRY { get; set; }

        [XmlElement(ElementName = "KEY_CALENDAR_NOTIFICATION_TYPE")]
        public int KEY_CALENDAR_NOTIFICATION_TYPE { get; set; }

        [XmlElement(ElementName = "KEY_CALENDAR_REMINDER_TIME")]
        public int KEY_CALENDAR_REMINDER_TIME { get; set; }

        /// <summary>
        /// This is long rather than int, so values above 2147483647 parse here, where an int
        /// element would overflow.
        /// </summary>
        [XmlElement(ElementName = "KEY_IMAGE_MAX_RESOLUTION")]
        public long KEY_IMAGE_MAX_RESOLUTION { get; set; }

        /// <summary>
        /// The purchase-order address parts are strings, so text with leading zeros, for example
        /// 0042, stays 0042, whereas an int would drop the zeros.
        /// </summary>
        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_ADDRESS_1")]
        public string KEY_PURCHASE_ORDER_ADDRESS_1 { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_STREET_NO")]
        public string KEY_PURCHASE_ORDER_STREET_NO { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_ADDRESS_2")]
        public string KEY_PURCHASE_ORDER_ADDRESS_2 { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_POST_CODE")]
        public string KEY_PURCHASE_ORDER_POST_CODE { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_TOWN")]
        public string KEY_PURCHASE_ORDER_TOWN { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_LABEL_MARKING")]
        public string KEY_PURCHASE_ORDER_LABEL_MARKING { get; set; }

        /// <summary>
        /// Send-to, sending and delivery methods are stored as int codes; this class defines no
        /// meaning for them.
        /// </summary>
        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_SEND_TO")]
        public int KEY_PURCHASE_ORDER_SEND_TO { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_SENDING_METHOD")]
        public int KEY_PURCHASE_ORDER_SENDING_METHOD { get; set; }

        [XmlElement(ElementName = "KEY_PURCHASE_ORDER_DELIVERY_METHOD")]
        public int KEY_PURCHASE_ORDER_DELIVERY_METHOD { get; set; }
    }
}
