/*
 * Maps one AdviceLine element for XmlSerializer, with every value read from an XML attribute and
 * none from child elements.
 */
namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "AdviceLine")]
    public class AdviceLine
    {
        [XmlAttribute(AttributeName = "AdviceLineNumber")]
        public string AdviceLineNumber { get; set; }

        [XmlAttribute(AttributeName = "SupplierOrderLineNumber")]
        public string SupplierOrderLineNumber { get; set; }

        [XmlAttribute(AttributeName = "CustomerOrderLineNumber")]
        public string CustomerOrderLineNumber { get; set; }

        [XmlAttribute(AttributeName = "ArticleNumber")]
        public string ArticleNumber { get; set; }

        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "TechnicalDescription")]
        public string TechnicalDescription { get; set; }

        /// <summary>
        /// Quantity is the only numeric attribute, so XmlSerializer parses it as an XML double with
        /// invariant rules: "2.5" reads, while "2,5" makes deserialization fail. QuantityRest stays
        /// a string and is not parsed.
        /// </summary>
        [XmlAttribute(AttributeName = "Quantity")]
        public double Quantity { get; set; }

        [XmlAttribute(AttributeName = "QuantityRest")]
        public string QuantityRest { get; set; }

        [XmlAttribute(AttributeName = "MeasurementUnit")]
        public string MeasurementUnit { get; set; }

        [XmlAttribute(AttributeName = "WarehouseName")]
        public string WarehouseName { get; set; }

        [XmlAttribute(AttributeName = "ResponseLineNumber")]
        public string ResponseLineNumber { get; set; }
    }
}
