/*
 * Holds the plain order serializer that SupplierVssXmlFormater builds on, plus the SOAP-style
 * Envelope wrapper around a Hode header and a Melding body. SupplierHandymanXmlFormater only
 * writes: it turns a PurchaseOrderRequest into indented XML text without a declaration, and it
 * rejects any attempt to read a delivery note.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    public class SupplierHandymanXmlFormater : ISupplierDataFormater
    {
        public System.Threading.Tasks.Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var stringWriter = new System.IO.StringWriter();
            var serializer = new XmlSerializer(typeof(PurchaseOrderRequest));

            var settings = new System.Xml.XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };
            // The using block disposes the XmlWriter, which flushes it, before the StringWriter is
            // read; reading inside the block could return truncated text.
            using (var xmlWriter = System.Xml.XmlWriter.Create(stringWriter, settings))
            {
                serializer.Serialize(xmlWriter, purchaseOrderRequest);
            }

            // The work is synchronous, so the text is returned as an already-completed task.
            return System.Threading.Tasks.Task.FromResult(stringWriter.ToString());
        }

        public Models.DeliveryNoteModel LoadDeliveryNote(string content)
        {
            // This formatter cannot load delivery notes, so incoming documents must be given to a
            // formatter that implements this method.
            throw new System.NotSupportedException();
        }
    }

    [XmlRoot(ElementName = "Envelope")]
    public class Envelope
    {
        [XmlElement(ElementName = "Hode")]
        public Hode Hode { get; set; }

        [XmlElement(ElementName = "Melding")]
        public Melding Melding { get; set; }

        /// <summary>
        /// Bound to the reserved xmlns namespace, so these four properties hold the ws, soap, xsd
        /// and xsi prefix declarations on the root element rather than ordinary attributes.
        /// </summary>
        [XmlAttribute(AttributeName = "ws", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Ws { get; set; }

        [XmlAttribute(AttributeName = "soap", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Soap { get; set; }

        [XmlAttribute(AttributeName = "xsd", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsd { get; set; }

        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }
    }
}
