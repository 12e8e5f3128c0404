/*
 * XML serialization shape for an event status-change result, mapping the ID_OrderEvent and
 * ErrorCode elements onto properties.
 */
namespace NorbeVio.Bll.Models
{
    [System.Xml.Serialization.XmlTypeAttribute("EventStatusChange")]
    public class EventStatusChangeXmlModel
    {
        [System.Xml.Serialization.XmlElementAttribute("ID_OrderEvent")]
        public int OrderEventId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ErrorCode")]
        public int ErrorCode { get; set; }
    }
}
