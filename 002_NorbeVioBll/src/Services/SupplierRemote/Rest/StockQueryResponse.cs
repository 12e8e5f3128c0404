/*
 * Maps the REST stock reply, whose root shares the name StockQuery with the request, into a list
 * of Article entries. SupplierQueryRestClient parses it and copies each field into
 * CheckSupplierStatusResponse, reading ArticleName only from the nested alternate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Rest
{
    [XmlRoot(ElementName="StockQuery")]
    public class StockQueryResponse
    {
        [XmlArray("ArticleList")]
        [XmlArrayItem("Article")]
        public List<Article> ArticleList { get; set; }

        [XmlRoot(ElementName = "Article")]
        public class Article
        {
            [XmlElement(ElementName = "WareHouseNr")]
            public string WareHouseNr { get; set; }

            [XmlElement(ElementName = "WareHouseName")]
            public string WareHouseName { get; set; }

            [XmlElement(ElementName = "ArticleNr")]
            public string ArticleNr { get; set; }

            /// <summary>
            /// Decimal, so a fractional stock figure such as 2.5 parses here, unlike the int
            /// CurrentStock of the SOAP ArticleOut.
            /// </summary>
            [XmlElement(ElementName = "CurrentStock")]
            public decimal CurrentStock { get; set; }

            [XmlElement(ElementName = "QuantityWanted")]
            public int QuantityWanted { get; set; }

            [XmlElement(ElementName = "QuantityForDelivery")]
            public int QuantityForDelivery { get; set; }

            [XmlElement(ElementName = "SalesPackage")]
            public int SalesPackage { get; set; }

            [XmlElement(ElementName = "External")]
            public string External { get; set; }

            [XmlElement(ElementName = "LeadTime")]
            public int LeadTime { get; set; }

            [XmlElement(ElementName = "DeliveryDate")]
            public DateTime DeliveryDate { get; set; }

            /// <summary>
            /// Uses the same Article type, so an alternate is read with the full field set; without
            /// the element it stays null.
            /// </summary>
            [XmlElement(ElementName = "AlternateArticle")]
            public Article AlternateArticle { get; set; }

            /// <summary>
            /// Read from an attribute, not a child element; the client counts only the exact string
            /// yes as unknown, so a missing attribute means known.
            /// </summary>
            [XmlAttribute(AttributeName = "unknownArticleNumber")]
            public string UnknownArticleNumber { get; set; }

            [XmlElement(ElementName = "ArticleName")]
            public string ArticleName { get; set; }
        }
    }
}
