/*
 * XML serialization shape for a GetErpOrderNumber reply, carrying the returned order number and an
 * error message as elements.
 */
namespace NorbeVio.Bll.Models
{
    [System.Xml.Serialization.XmlTypeAttribute("GetErpOrderNumber")]
    public class GetErpOrderNumberResultXML
    {
        [System.Xml.Serialization.XmlElementAttribute("OrderNumber")]
        public string OrderNumber { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ErrorMessage")]
        public string ErrorMessage { get; set; }
    }
}
