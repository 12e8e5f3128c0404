/*
 * Lists the HistoryOrder items for one installation under the EquipmentHistory root, the same root
 * name the other history models use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class OrdersListHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "ID_Installation")]
        public string ID_Installation { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlArray("Orders")]
        [XmlArrayItem("Order", IsNullable = false)]
        public List<HistoryOrder> Orders { get; set; }

        /// <summary>
        /// HasData needs a non-null list with at least one order, so a missing or empty Orders
        /// wrapper gives false.
        /// </summary>
        public override bool HasData => Orders != null && Orders.Any();
    }
}
