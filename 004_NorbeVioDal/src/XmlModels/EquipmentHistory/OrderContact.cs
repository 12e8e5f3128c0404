/*
 * Maps one OrderContact XML element for XmlSerializer: an int order id plus six text fields, each
 * read by its exact element name, with absent text elements left null.
 */
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "OrderContact")]
    public class OrderContact
    {
        /// <summary>
        /// An absent OrderContactOrderId leaves 0, and non-numeric text makes deserialization
        /// throw.
        /// </summary>
        [XmlElement(ElementName = "OrderContactOrderId")]
        public int OrderContactOrderId { get; set; }
        [XmlElement(ElementName = "OrderContactComment")]
        public string OrderContactComment { get; set; }
        [XmlElement(ElementName = "OrderContactEmail")]
        public string OrderContactEmail { get; set; }
        [XmlElement(ElementName = "OrderContactName")]
        public string OrderContactName { get; set; }
        [XmlElement(ElementName = "OrderContactRole")]
        public string OrderContactRole { get; set; }
        [XmlElement(ElementName = "OrderContactTelephone")]
        public string OrderContactTelephone { get; set; }
        [XmlElement(ElementName = "OrderContactMobile")]
        public string OrderContactMobile { get; set; }
    }
}
