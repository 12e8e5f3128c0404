/*
 * XML shape of one circuit list document tied to an order, carrying the document content and name
 * with order and customer identifiers.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
    [XmlRoot(ElementName = "CircuitList")]
    public class CircuitListModel
    {
        #region Properties

        /// <summary>
        /// Only the element name binds to the XML, and it may differ from the property name, as
        /// here.
        /// </summary>
        [XmlElement(ElementName = "ID_OrdreDokument")]
        public int OrderDocumentId { get; set; }

        [XmlElement(ElementName = "OrderID")]
        public int OrderID { get; set; }

        [XmlElement(ElementName = "OrderBackofficeID")]
        public string OrderBackofficeID { get; set; }

        [XmlElement(ElementName = "DocumentContent")]
        public string DocumentContent { get; set; }

        [XmlElement(ElementName = "DocumentName")]
        public string DocumentName { get; set; }

        [XmlElement(ElementName = "CustomerBackofficeID")]
        public int CustomerBackofficeID { get; set; }

        [XmlElement(ElementName = "CustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// The date stays as text; nothing here parses it.
        /// </summary>
        [XmlElement(ElementName = "DocumentDate")]
        public string DocumentDate { get; set; }

        #endregion
    }
}
