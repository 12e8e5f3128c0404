/*
 * XML wrapper whose repeated CircuitList elements deserialize into the list, one entry per
 * element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
    [XmlType("GetCircuitLists")]
    public class GetCircuitListsXmlModel
    {
        [XmlElement("CircuitList")]
        public List<CircuitListModel> CircuitList { get; set; }
    }
}
