/*
 * Describes a SOAP order in XML: an order root holding customer number, order lines and dates,
 * with every element qualified by the same XML namespace.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB
{
    [XmlRoot(ElementName="order", Namespace="http://www.dahl.no/")]
    public class Order
    {
        [XmlElement(ElementName="CustomerNumber", Namespace="http://www.dahl.no/")]
        public string CustomerNumber {get;set;}
        /// <summary>
        /// Written as an OrderLines wrapper with one OrderLine child per list entry.
        /// </summary>
        [XmlArrayItem(ElementName="OrderLine", Namespace="http://www.dahl.no/")]
        [XmlArray(ElementName="OrderLines", Namespace="http://www.dahl.no/")]
        public List<OrderLine> OrderLines {get;set;}
        [XmlElement(ElementName="WantedDeliveryDate", Namespace="http://www.dahl.no/")]
        public System.DateTime WantedDeliveryDate {get;set;}
        [XmlElement(ElementName="OrderDate", Namespace="http://www.dahl.no/")]
        public System.DateTime OrderDate {get;set;}
        [XmlElement(ElementName="DeliveryDate", Namespace="http://www.dahl.no/")]
        public System.DateTime DeliveryDate {get;set;}
        /// <summary>
        /// Sent as a number, whereas BrodreneDahlClient fills its generated proxy order with a
        /// bool.
        /// </summary>
        [XmlElement(ElementName="DeliveryCollected", Namespace="http://www.dahl.no/")]
        public int DeliveryCollected {get;set;}
        [XmlElement(ElementName="DeliveryPostalCode", Namespace="http://www.dahl.no/")]
        public string DeliveryPostalCode {get;set;}
    }
}
