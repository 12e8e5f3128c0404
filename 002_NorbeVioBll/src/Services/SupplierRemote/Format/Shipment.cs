/*
 * Maps the attributes of a Shipment element, keeping all four, counts and weights included, as
 * strings so XmlSerializer accepts any text without parsing it.
 */
namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "Shipment")]
    public class Shipment
    {
        [XmlAttribute(AttributeName = "PackageCount")]
        public string PackageCount { get; set; }

        [XmlAttribute(AttributeName = "PackageType")]
        public string PackageType { get; set; }

        [XmlAttribute(AttributeName = "GrossWeight")]
        public string GrossWeight { get; set; }

        [XmlAttribute(AttributeName = "Volume")]
        public string Volume { get; set; }
    }
}
