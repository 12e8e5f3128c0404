/*
 * Shapes the XML body posted by the REST stock query: a StockQuery root with one warehouse number
 * and an ArticleList of Article entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Rest
{
    [XmlRoot(ElementName="StockQuery")]
    public class StockQueryRequest
    {
        [XmlElement(ElementName="WareHouseNr")]
        public string WareHouseNr { get; set; }
        [XmlArray("ArticleList")]
        [XmlArrayItem("Article")]
        public List<Article> ArticleList { get; set; }

        /// <summary>
        /// XmlRoot here applies only when Article is serialized on its own; inside the list the
        /// XmlArrayItem name Article is used.
        /// </summary>
        [XmlRoot(ElementName="Article")]
        public class Article
        {
            [XmlElement(ElementName="ArticleNr")]
            public string ArticleNr { get; set; }
            [XmlElement(ElementName="Quantity")]
            public int Quantity { get; set; }
            /// <summary>
            /// Filled by SupplierQueryRestClient through Convert.ToInt32, so a true flag is sent as
            /// 1 and false as 0.
            /// </summary>
            [XmlElement(ElementName="ReturnAlternate")]
            public int ReturnAlternate { get; set; }
        }
    }
}
