/*
 * Describes the shape XmlSerializer reads for a Customer element. Several properties bind to
 * elements of other names: PostalPlace to PostalArea, CustomerIdBaksystem to CustomerNo,
 * StreetNumber to StreetNo and VatNumber to VATNumber. Missing elements leave defaults, so the two
 * lists stay null when their wrapper elements are absent, which CustomerListItemModel checks for.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models
{
	//data that comes inside the xml
	[XmlType("Customer")]
	public class CustomerXmlModel
	{
		/// <summary>
		/// Bound as int, so the element text must be an integer or deserialization fails.
		/// </summary>
		[XmlElement("CustomerId")]
		public int CustomerId { get; set; }

		[XmlElement("CustomerName")]
		public string CustomerName { get; set; }

		[XmlElement("ContactName")]
		public string ContactName { get; set; }

		[XmlElement("Address1")]
		public string Address1 { get; set; }

		[XmlElement("Address2")]
		public string Address2 { get; set; }

		[XmlElement("PostalCode")]
		public string PostalCode { get; set; }

		[XmlElement("PostalArea")]
		public string PostalPlace { get; set; }

		[XmlElement("Telephone1")]
		public string Telephone1 { get; set; }

		[XmlElement("Telephone2")]
		public string Telephone2 { get; set; }

		[XmlElement("CustomerNo")]
		public string CustomerIdBaksystem { get; set; }

		[XmlElement("StreetNo")]
		public string StreetNumber { get; set; }

		[XmlElement("Comment")]
		public string Comment { get; set; }

		[XmlElement("Email")]
		public string Email { get; set; }

		/// <summary>
		/// Coordinates are integers as well, so element text with a decimal part does not parse.
		/// </summary>
		[XmlElement("Latitude")]
		public int Latitude { get; set; }

		[XmlElement("Longitude")]
		public int Longitude { get; set; }

		[XmlElement("AddressName")]
		public string AddressName { get; set; }

		[XmlElement("VATNumber")]
		public string VatNumber { get; set; }

		[XmlElement("Company")]
		public bool Company { get; set; }

		[XmlElement("Address3")]
		public string Address3 { get; set; }

		[XmlElement("Address4")]
		public string Address4 { get; set; }

		[XmlElement("Country")]
		public string Country { get; set; }

		[XmlArray("Contacts")]
		public List<Contact> Contacts { get; set; }

		[XmlArray("Addresses")]
		public List<Address> Addresses { get; set; }
	}
}
