/*
 * XML-attribute model of a site address: name, street lines, street number, postal code and area,
 * all kept as text.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
    [XmlRoot(ElementName = "SiteAddress")]
    public class SiteAddress
    {
        #region Properties

        [XmlAttribute(AttributeName = "Address1")]
        public string Address1 { get; set; }

        [XmlAttribute(AttributeName = "Address2")]
        public string Address2 { get; set; }

        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "PostalArea")]
        public string PostalArea { get; set; }

        [XmlAttribute(AttributeName = "PostalCode")]
        public string PostalCode { get; set; }

        [XmlAttribute(AttributeName = "StreetNo")]
        public string StreetNo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Every attribute starts as an empty string, so a new instance serializes with all six
        /// attributes present rather than omitted.
        /// </summary>
        public SiteAddress()
        {
            Address1 = string.Empty;
            Address2 = string.Empty;
            Name = string.Empty;
            PostalArea = string.Empty;
            PostalCode = string.Empty;
            StreetNo = string.Empty;
        }

        #endregion

        /// <summary>
        /// A memberwise copy; with only string fields it shares nothing mutable with the original.
        /// </summary>
        public SiteAddress Clone() => MemberwiseClone() as SiteAddress;
    }
}
