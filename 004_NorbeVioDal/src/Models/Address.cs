/*
 * Plain data holder for a postal address that XmlSerializer reads and writes using the element
 * names given by the XmlType and XmlElement attributes. Those names, not the property names, are
 * the XML format. Latitude and Longitude are held as whole numbers.
 */
#pragma warning disable CA2227 // Collection properties should be read only

using System.Xml.Serialization;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [XmlType("Adresse")]
    [SkipInit]
    public class Address
    {
        [XmlElement("ID_Adresse")]
        public long Id { get; set; }

        [XmlElement("Adresse1")]
        public string Address1 { get; set; }

        [XmlElement("GateNummer")]
        public string StreetNumber { get; set; }

        [XmlElement("AdresseNavn")]
        public string AddressName { get; set; }

        [XmlElement("Adresse2")]
        public string Address2 { get; set; }

        [XmlElement("PostNummer")]
        public string PostalNumber { get; set; }

        [XmlElement("PostSted")]
        public string PostalPlace { get; set; }

        [XmlElement("Adresse3")]
        public string Address3 { get; set; }

        [XmlElement("Adresse4")]
        public string Address4 { get; set; }

        [XmlElement("Land")]
        public string CountryCode { get; set; }

        [XmlElement("Latitude")]
        public int Latitude { get; set; }

        [XmlElement("Longitude")]
        public int Longitude { get; set; }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs in order to create the object before
        /// it fills the properties.
        /// </summary>
        public Address()
        {

        }

        /// <summary>
        /// Copies each argument into its property in the order given. Nothing is validated or
        /// defaulted here, so null strings stay null.
        /// </summary>
        public Address(long id, string address1, string streetNo, string addressName, 
            string address2, string postNr, string postalPlace, string address3, 
            string address4, string countryCode,int latitude, int longitude)
        {
            this.Id = id;
            this.Address1 = address1;
            this.StreetNumber = streetNo;
            this.AddressName = addressName;
            this.Address2 = address2;
            this.PostalNumber = postNr;
            this.PostalPlace = postalPlace;
            this.Address3 = address3;
            this.Address4 = address4;
            this.CountryCode = countryCode;
            this.Latitude = latitude;
            this.Longitude = longitude;
        }
    }
}
