/*
 * Maps the SOAP stock reply, a stockqueryResponse root holding an ArticleList of ArticleOut
 * entries. AlternateArticle extends ArticleOut with ArticleName, so an alternate carries every
 * article field and may nest another alternate.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB
{
    [XmlRoot(ElementName="Article")]
    public class ArticleOut
    {
        [XmlElement(ElementName="WareHouseNr")]
        public string WareHouseNr {get;set;}
        [XmlElement(ElementName="WareHouseName")]
        public string WareHouseName {get;set;}
        [XmlElement(ElementName="ArticleNr")]
        public string ArticleNr {get;set;}
        /// <summary>
        /// An int, unlike the decimal in the REST reply, so a fractional value in the XML fails to
        /// parse.
        /// </summary>
        [XmlElement(ElementName="CurrentStock")]
        public int CurrentStock {get;set;}
        [XmlElement(ElementName="QuantityWanted")]
        public int QuantityWanted {get;set;}
        [XmlElement(ElementName="QuantityForDelivery")]
        public int QuantityForDelivery {get;set;}
        [XmlElement(ElementName="SalesPackage")]
        public int SalesPackage {get;set;}
        [XmlElement(ElementName="External")]
        public string External {get;set;}
        [XmlElement(ElementName="LeadTime")]
        public int LeadTime {get;set;}
        [XmlElement(ElementName="DeliveryDate")]
        public System.DateTime DeliveryDate {get;set;}
        [XmlElement(ElementName="AlternateArticle")]
        public AlternateArticle AlternateArticle {get;set;}
        /// <summary>
        /// Kept as the raw attribute text; how it is read is up to the caller.
        /// </summary>
        [XmlAttribute(AttributeName="unknownArticleNumber")]
        public string UnknownArticleNumber {get;set;}
    }

    [XmlRoot(ElementName="AlternateArticle")]
    public class AlternateArticle : ArticleOut
    {
        [XmlElement(ElementName="ArticleName")]
        public string ArticleName {get;set;}
    }

    [XmlRoot(ElementName="stockqueryResponse")]
    public class CheckSupplierResponse
    {
        /// <summary>
        /// The list and its items are matched only in this XML namespace; XmlSerializer skips
        /// elements with the same local name in another namespace.
        /// </summary>
        [XmlArray("ArticleList",Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest")]
        [XmlArrayItem(ElementName="Article",Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest")]
        public List<ArticleOut> ArticleList {get;set;}
    }
}
