/*
 * Has the same shape as OrdersListHistoryModel, holding HistoryOrder items for an installation
 * under the EquipmentHistory root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class ServiceOrdersListHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "ID_Installation")]
        public string ID_Installation { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlArray("Orders")]
        [XmlArrayItem("Order", IsNullable = false)]
        public List<HistoryOrder> Orders { get; set; }

        /// <summary>
        /// HasData only checks that the list is non-null, so a list with zero orders still counts
        /// as data, unlike OrdersListHistoryModel.
        /// </summary>
        public override bool HasData => Orders != null;
    }
}
