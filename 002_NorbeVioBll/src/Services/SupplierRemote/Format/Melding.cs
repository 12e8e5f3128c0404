/*
 * Wraps the body of an Envelope in two element slots, Bestilling and OrdreBekreftelse.
 * OrdreBekreftelse inherits Bestilling's entire shape under its own element name.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    [XmlRoot(ElementName = "Melding")]
    public class Melding
    {
        [XmlElement(ElementName = "Bestilling")]
        public Bestilling Bestilling { get; set; }
        [XmlElement(ElementName = "OrdreBekreftelse")]
        public OrdreBekreftelse OrdreBekreftelse { get; set; }
    }

    [XmlRoot(ElementName = "OrdreBekreftelse")]
    public class OrdreBekreftelse : Bestilling
    {
    }

}
