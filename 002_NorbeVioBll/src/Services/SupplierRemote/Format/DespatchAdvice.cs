/*
 * Describes, as XmlSerializer classes, the order response that
 * SupplierVssXmlFormater.LoadDeliveryNote parses when the incoming text has no literal
 * DespatchAdvice tag. OrderResponse is the root and holds a MessageInfo and a Response. The
 * Response holds one ResponseHead, a list of ResponseLine elements and a Shipment. AdviceHead
 * carries nearly the same attributes as ResponseHead but binds different names for the delivery
 * address. Every attribute except ResponseLine.Quantity is a string, so dates, counts and line
 * numbers pass through unparsed and are only interpreted by the code that maps them.
 */
using System.Collections.Generic;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    /// <summary>
    /// Header attributes of a Response. SupplierVssXmlFormater reads only CustomerOrderReference
    /// and OrderNumber from it; the other attributes are deserialized but not mapped onto the
    /// delivery note.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "ResponseHead")]
    public class ResponseHead
    {
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceNumber")]
        public string DespatchAdviceNumber { get; set; }

        /// <summary>
        /// Copied unchanged into DeliveryNoteModel.WholesalerReference.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderNumber")]
        public string OrderNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderDate")]
        public string OrderDate { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerNumber")]
        public string CustomerNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderOrigin")]
        public string OrderOrigin { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerOrderNumber")]
        public string CustomerOrderNumber { get; set; }

        /// <summary>
        /// GetOrderNumber and GetStoreNumber both read this value, and its first character decides
        /// which of them returns the rest: O12345 gives order number 12345 and no store number. It
        /// must be present, because both helpers call StartsWith on it without a null check.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerOrderReference")]
        public string CustomerOrderReference { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "SellerOrderReference")]
        public string SellerOrderReference { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryType")]
        public string DeliveryType { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryTerms")]
        public string DeliveryTerms { get; set; }

        /// <summary>
        /// Kept as text, so no date format is enforced and any string is accepted when reading.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryDate")]
        public string DeliveryDate { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceRecipient")]
        public string DespatchAdviceRecipient { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceAddress1")]
        public string DespatchAdviceAddress1 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceAddress2")]
        public string DespatchAdviceAddress2 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdvicePostalCode")]
        public string DespatchAdvicePostalCode { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdvicePostalName")]
        public string DespatchAdvicePostalName { get; set; }

        /// <summary>
        /// These delivery attributes use DeliveryAdvice* names, whereas AdviceHead uses Delivery*
        /// names without Advice. An attribute spelled the other way is not bound, and the property
        /// stays null.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAdviceRecipient")]
        public string DeliveryAdviceRecipient { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAdviceAddress1")]
        public string DeliveryAdviceAddress1 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAdviceAddress2")]
        public string DeliveryAdviceAddress2 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAdvicePostalCode")]
        public string DeliveryAdvicePostalCode { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAdvicePostalName")]
        public string DeliveryAdvicePostalName { get; set; }

        /// <summary>
        /// A count held as text; the mapping never compares it with the number of ResponseLine
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "AdviceLineCount")]
        public string AdviceLineCount { get; set; }
    }

    /// <summary>
    /// One line of the response. BuildDeliveryNoteItem turns it into a DeliveryNoteItem by joining
    /// Description and TechnicalDescription with a space and choosing a line number from four
    /// candidate attributes.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "ResponseLine")]
    public class ResponseLine
    {
        [System.Xml.Serialization.XmlAttribute(AttributeName = "AdviceLineNumber")]
        public string AdviceLineNumber { get; set; }

        /// <summary>
        /// First choice for the delivery note line number. It is used when it is non-empty and
        /// NumberHelper.GetLong does not read it as zero; otherwise SupplierOrderLineNumber,
        /// AdviceLineNumber and ResponseLineNumber are tried, in that order.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerOrderLineNumber")]
        public string CustomerOrderLineNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "ArticleNumber")]
        public string ArticleNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerArticleNumber")]
        public string CustomerArticleNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "TechnicalDescription")]
        public string TechnicalDescription { get; set; }

        /// <summary>
        /// The only numeric attribute in this file. XmlSerializer parses it in the invariant XML
        /// number format, so a comma decimal or non-numeric text makes deserialization fail, and a
        /// missing attribute leaves 0. The value becomes DeliveryNoteItem.Amount.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Quantity")]
        public double Quantity { get; set; }

        /// <summary>
        /// Unlike Quantity, this stays a string and is not mapped onto the delivery note.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "QuantityRest")]
        public string QuantityRest { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "MeasurementUnit")]
        public string MeasurementUnit { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "WarehouseName")]
        public string WarehouseName { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "SupplierOrderLineNumber")]
        public string SupplierOrderLineNumber { get; set; }

        /// <summary>
        /// The last fallback for the line number. It is taken as it stands, even when empty or
        /// zero, once the three earlier candidates are ruled out.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "ResponseLineNumber")]
        public string ResponseLineNumber { get; set; }
    }

    /// <summary>
    /// Body of the order response; SupplierVssXmlFormater reads its ResponseHead and ResponseLine
    /// members.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Response")]
    public class Response
    {
        [System.Xml.Serialization.XmlElement(ElementName = "ResponseHead")]
        public ResponseHead ResponseHead { get; set; }

        /// <summary>
        /// XmlElement on a list makes each ResponseLine a direct child of Response with no wrapper
        /// element. The lines keep their document order, and the delivery note items follow that
        /// order.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ResponseLine")]
        public List<ResponseLine> ResponseLine { get; set; }

        /// <summary>
        /// Deserialized along with the response, but SupplierVssXmlFormater never reads it.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Shipment")]
        public Shipment Shipment { get; set; }
    }

    /// <summary>
    /// The class bound to the document root when the text is parsed through
    /// XmlParser.Parse&lt;OrderResponse&gt;.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "OrderResponse")]
    public class OrderResponse
    {
        [System.Xml.Serialization.XmlElement(ElementName = "MessageInfo")]
        public MessageInfo MessageInfo { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Response")]
        public Response Response { get; set; }
    }

    /// <summary>
    /// Message metadata. Of its fields, the mapping reads only MessageId, which becomes the
    /// wholesaler id once its last 14 characters are dropped.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "MessageInfo")]
    public class MessageInfo
    {
        [System.Xml.Serialization.XmlAttribute(AttributeName = "MessageVersion")]
        public string MessageVersion { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "MessageId")]
        public string MessageId { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "MessageDate")]
        public string MessageDate { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "MessageStatus")]
        public string MessageStatus { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "MessageType")]
        public string MessageType { get; set; }
    }

    /// <summary>
    /// A header with the same order and despatch attributes as ResponseHead, except that its
    /// delivery address uses Delivery* names. A format change therefore has to be made in both
    /// classes separately.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "AdviceHead")]
    public class AdviceHead
    {
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceNumber")]
        public string DespatchAdviceNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderNumber")]
        public string OrderNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderDate")]
        public string OrderDate { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerNumber")]
        public string CustomerNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OrderOrigin")]
        public string OrderOrigin { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerOrderNumber")]
        public string CustomerOrderNumber { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustomerOrderReference")]
        public string CustomerOrderReference { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "SellerOrderReference")]
        public string SellerOrderReference { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryType")]
        public string DeliveryType { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryTerms")]
        public string DeliveryTerms { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryDate")]
        public string DeliveryDate { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceRecipient")]
        public string DespatchAdviceRecipient { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceAddress1")]
        public string DespatchAdviceAddress1 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdviceAddress2")]
        public string DespatchAdviceAddress2 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdvicePostalCode")]
        public string DespatchAdvicePostalCode { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DespatchAdvicePostalName")]
        public string DespatchAdvicePostalName { get; set; }

        /// <summary>
        /// Named without Advice, unlike ResponseHead.DeliveryAdviceRecipient, so the same attribute
        /// name does not bind on both heads.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryRecipient")]
        public string DeliveryRecipient { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAddress1")]
        public string DeliveryAddress1 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryAddress2")]
        public string DeliveryAddress2 { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryPostalCode")]
        public string DeliveryPostalCode { get; set; }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeliveryPostalName")]
        public string DeliveryPostalName { get; set; }

        /// <summary>
        /// Kept as text here too, so any value is accepted and nothing checks it against a line
        /// count.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "AdviceLineCount")]
        public string AdviceLineCount { get; set; }
    }
}
