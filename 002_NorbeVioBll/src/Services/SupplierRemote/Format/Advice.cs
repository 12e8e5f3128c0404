/*
 * XML shape of an Advice element: one AdviceHead, a list filled from repeated AdviceLine elements
 * placed directly under Advice, and one Shipment.
 */
namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "Advice")]
    public class Advice
    {
        [XmlElement(ElementName = "AdviceHead")]
        public AdviceHead AdviceHead { get; set; }

        [XmlElement(ElementName = "AdviceLine")]
        public List<AdviceLine> AdviceLine { get; set; }

        [XmlElement(ElementName = "Shipment")]
        public Shipment Shipment { get; set; }
    }
}
