/*
 * Defines the order document shape for XmlSerializer: a Bestilling element holding a Hode header,
 * a Linjer line list and an Oppsummering summary, with Versjon, ProdusertDato and Eier carried as
 * plain string attributes.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    [XmlRoot(ElementName = "Bestilling")]
    public class Bestilling
    {
        [XmlElement(ElementName = "Hode")]
        public Hode Hode { get; set; }

        [XmlElement(ElementName = "Linjer")]
        public Linjer Linjer { get; set; }

        [XmlElement(ElementName = "Oppsummering")]
        public Oppsummering Oppsummering { get; set; }

        [XmlAttribute(AttributeName = "Versjon")]
        public string Versjon { get; set; }

        [XmlAttribute(AttributeName = "ProdusertDato")]
        public string ProdusertDato { get; set; }

        [XmlAttribute(AttributeName = "Eier")]
        public string Eier { get; set; }
    }
}
