/*
 * Maps the order lines of a Bestilling. Linjer wraps a list of Linje elements, and each Linje
 * carries line numbers, article data, quantities, price fields and discount fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    [XmlRoot(ElementName = "Linje")]
    public class Linje
    {
        [XmlElement(ElementName = "Linjenummer")]
        public string Linjenummer { get; set; }

        [XmlElement(ElementName = "BestillingsLinjenummer")]
        public string BestillingsLinjenummer { get; set; }

        [XmlElement(ElementName = "Varemerknad")]
        public string Varemerknad { get; set; }

        [XmlElement(ElementName = "Varenummer")]
        public string Varenummer { get; set; }

        [XmlElement(ElementName = "Varebetegnelse")]
        public string Varebetegnelse { get; set; }

        [XmlElement(ElementName = "Varebetegnelse2")]
        public string Varebetegnelse2 { get; set; }

        /// <summary>
        /// AntallBestilt and AntallLeveres are doubles, so XmlSerializer writes and expects
        /// invariant XML numbers, and a missing element reads as 0. RestAntall, Enhetspris and the
        /// discount fields stay text and accept any value.
        /// </summary>
        [XmlElement(ElementName = "AntallBestilt")]
        public double AntallBestilt { get; set; }

        [XmlElement(ElementName = "AntallLeveres")]
        public double AntallLeveres { get; set; }

        [XmlElement(ElementName = "RestAntall")]
        public string RestAntall { get; set; }

        [XmlElement(ElementName = "Prisenhet")]
        public string Prisenhet { get; set; }

        [XmlElement(ElementName = "Enhetspris")]
        public string Enhetspris { get; set; }

        [XmlElement(ElementName = "KjopersVarenummer")]
        public string KjopersVarenummer { get; set; }

        [XmlElement(ElementName = "Leveringsdato")]
        public string Leveringsdato { get; set; }

        [XmlElement(ElementName = "Rabattprosent1")]
        public string Rabattprosent1 { get; set; }

        [XmlElement(ElementName = "Rabattbelop1")]
        public string Rabattbelop1 { get; set; }

        [XmlElement(ElementName = "Rabattprosent2")]
        public string Rabattprosent2 { get; set; }

        [XmlElement(ElementName = "Kjopersreferense")]
        public string Kjopersreferense { get; set; }
    }

    /// <summary>
    /// Nothing here checks the list against Oppsummering.AntallLinjer; keeping the two consistent
    /// is up to whoever fills them.
    /// </summary>
    [XmlRoot(ElementName = "Linjer")]
    public class Linjer
    {
        /// <summary>
        /// XmlElement on the list writes each Linje directly inside Linjer, in list order, with no
        /// extra wrapper per item.
        /// </summary>
        [XmlElement(ElementName = "Linje")]
        public List<Linje> Linje { get; set; }
    }
}
