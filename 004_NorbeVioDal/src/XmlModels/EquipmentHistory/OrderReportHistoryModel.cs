/*
 * Models the full report for one order under an EquipmentHistory root: the OrderInfo header plus
 * lists of hours, materials, descriptions, installations and contacts, each inside its own wrapper
 * element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class OrderReportHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "Report_OrderID")]
        public int Report_OrderID { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlElement(ElementName = "OrderInfo")]
        public OrderInfo Order { get; set; }

        [XmlArray("OrderHours")]
        [XmlArrayItem("OrderHour", IsNullable = false)]
        public List<OrderHour> Hours { get; set; }

        [XmlArray("OrderMaterials")]
        [XmlArrayItem("OrderMaterial", IsNullable = false)]
        public List<OrderMaterial> Materials { get; set; }

        [XmlArray("OrderDescriptions")]
        [XmlArrayItem("OrderDescription", IsNullable = false)]
        public List<OrderDescription> Descriptions { get; set; }

        /// <summary>
        /// Incoming XML must use exactly the OrderInnstallations and OrderInnstallation spellings
        /// for items to land in Installations; elements spelled otherwise match nothing here.
        /// </summary>
        [XmlArray("OrderInnstallations")]
        [XmlArrayItem("OrderInnstallation", IsNullable = false)]
        public List<OrderInstallation> Installations { get; set; }

        [XmlArray("OrderContacts")]
        [XmlArrayItem("OrderContact", IsNullable = false)]
        public List<OrderContact> Contacts { get; set; }

        /// <summary>
        /// HasData is true for every instance, even when Order is null and every list is empty or
        /// missing.
        /// </summary>
        public override bool HasData => true;
    }
}
