/*
 * Maps one OrderDescription XML element for XmlSerializer, with each field matched by its exact
 * element name. It holds an order number, a timestamp, the description text with its grouping
 * fields, and the employee fields.
 */
using System;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "OrderDescription")]
    public class OrderDescription
    {
        [XmlElement(ElementName = "OrderNumber")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// DescriptionDate is read as xs:dateTime, so text in another date format makes
        /// deserialization throw. A missing element leaves DateTime.MinValue.
        /// </summary>
        [XmlElement(ElementName = "DescriptionDate")]
        public DateTime DescriptionDate { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        /// <summary>
        /// Internal is an int, so its element must hold a whole number.
        /// </summary>
        [XmlElement(ElementName = "Internal")]
        public int Internal { get; set; }
        [XmlElement(ElementName = "Grouping1")]
        public string Grouping1 { get; set; }
        [XmlElement(ElementName = "Grouping2")]
        public string Grouping2 { get; set; }
        [XmlElement(ElementName = "Grouping3")]
        public string Grouping3 { get; set; }
        [XmlElement(ElementName = "InvoiceCostType")]
        public int InvoiceCostType { get; set; }
        [XmlElement(ElementName = "EmployeeID")]
        public string EmployeeID { get; set; }
        [XmlElement(ElementName = "EmployeeName")]
        public string EmployeeName { get; set; }
    }
}
