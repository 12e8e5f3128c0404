/*
 * Root of a despatch advice XML document for XmlSerializer, made of a MessageInfo element and one
 * Advice element.
 */
namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "DespatchAdvice")]
    public class DespatchAdvice
    {
        [XmlElement(ElementName = "MessageInfo")]
        public MessageInfo MessageInfo { get; set; }

        [XmlElement(ElementName = "Advice")]
        public Advice Advice { get; set; }
    }
}
