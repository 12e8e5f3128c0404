/*
 * Maps a StoreList XML document for XmlSerializer, where each Store child becomes an
 * ArticleQueryItem whose fields, stock level and phone included, are kept as raw strings with no
 * numeric parsing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.ArticleQuery
{
    [XmlRoot(ElementName = "Store")]
    public class ArticleQueryItem
    {
        [XmlElement(ElementName = "StoreType")]
        public string StoreType { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Owner")]
        public string Owner { get; set; }
        [XmlElement(ElementName = "StockLevel")]
        public string StockLevel { get; set; }
        [XmlElement(ElementName = "Phone")]
        public string Phone { get; set; }
    }
    [XmlRoot(ElementName = "StoreList")]
    public class ArticleQueryList
    {
        /// <summary>
        /// Store elements sit directly under StoreList with no wrapper element, and null list
        /// entries are left out rather than written as nil elements.
        /// </summary>
        [XmlElement(ElementName = "Store", IsNullable = false)]
        public List<ArticleQueryItem> Store { get; set; }
    }
}
