/*
 * Shapes the SOAP GetDeliveryInfo request body: user name, password and an order, with all
 * elements in one XML namespace. BrodreneDahlService.StockQuery takes this type, and its order
 * carries the customer number, delivery data and OrderLines.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB2
{
    [DataContractFormat]
    [XmlRoot(ElementName="GetDeliveryInfo", Namespace="http://www.dahl.no/")]
    public class CheckSupplierRequest
    {
        [XmlElement(ElementName="userName", Namespace = "http://www.dahl.no/")]
        public string UserName {get;set;}
        [XmlElement(ElementName="password", Namespace = "http://www.dahl.no/")]
        public string Password {get;set;}
        /// <summary>
        /// Holds this file's Order type, not the generated proxy Order that BrodreneDahlClient
        /// builds.
        /// </summary>
        [XmlElement(ElementName="order", Namespace = "http://www.dahl.no/")]
        public Order Order {get;set;}
    }

    [XmlRoot(ElementName="order", Namespace = "http://www.dahl.no/")]
    public class Order
    {
        [XmlElement(ElementName="CustomerNumber", Namespace = "http://www.dahl.no/")]
        public string CustomerNumber {get;set;}
        /// <summary>
        /// Written as an OrderLines wrapper with one OrderLine child per entry; a null list writes
        /// no wrapper at all.
        /// </summary>
        [XmlArray(ElementName="OrderLines", Namespace = "http://www.dahl.no/")]
        [XmlArrayItem(ElementName="OrderLine", Namespace = "http://www.dahl.no/")]
        public List<OrderLine> OrderLines {get;set;}
        [XmlElement(ElementName="WantedDeliveryDate", Namespace = "http://www.dahl.no/")]
        public System.DateTime WantedDeliveryDate {get;set;}
        [XmlElement(ElementName="OrderDate", Namespace = "http://www.dahl.no/")]
        public System.DateTime OrderDate {get;set;}
        [XmlElement(ElementName="DeliveryDate", Namespace = "http://www.dahl.no/")]
        public System.DateTime DeliveryDate {get;set;}
        /// <summary>
        /// An int, so the flag is sent as a number rather than true or false.
        /// </summary>
        [XmlElement(ElementName="DeliveryCollected", Namespace = "http://www.dahl.no/")]
        public int DeliveryCollected {get;set;}
        [XmlElement(ElementName="DeliveryPostalCode", Namespace = "http://www.dahl.no/")]
        public string DeliveryPostalCode {get;set;}
    }

    /// <summary>
    /// Each line holds an article number, a quantity and its own delivery date, separate from the
    /// order-level dates.
    /// </summary>
    [XmlRoot(ElementName="OrderLine", Namespace = "http://www.dahl.no/")]
    public class OrderLine
    {
        [XmlElement(ElementName="ArticleNumber", Namespace = "http://www.dahl.no/")]
        public string ArticleNumber {get;set;}
        [XmlElement(ElementName="OrderQuantity", Namespace = "http://www.dahl.no/")]
        public int OrderQuantity {get;set;}
        [XmlElement(ElementName="DeliveryDate", Namespace = "http://www.dahl.no/")]
        public System.DateTime DeliveryDate {get;set;}
    }
}
