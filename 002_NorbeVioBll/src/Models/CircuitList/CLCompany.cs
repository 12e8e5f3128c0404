/*
 * Holds a company's name and address parts as XML attributes of a CLCompany element, read and
 * written by XmlSerializer as one section of a circuit list document.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "CLCompany")]
	public class CLCompany
	{
		[XmlAttribute(AttributeName = "CNAddress1")]
		public string CNAddress1 { get; set; }
		[XmlAttribute(AttributeName = "CNAddress2")]
		public string CNAddress2 { get; set; }
		[XmlAttribute(AttributeName = "Name")]
		public string Name { get; set; }
		[XmlAttribute(AttributeName = "CNPostalArea")]
		public string CNPostalArea { get; set; }
		[XmlAttribute(AttributeName = "CNPostalCode")]
		public string CNPostalCode { get; set; }
		[XmlAttribute(AttributeName = "CNStreetNo")]
		public string CNStreetNo { get; set; }

		/// <summary>
		/// Starts every attribute as an empty string rather than null, so code reading a fresh
		/// instance needs no null checks.
		/// </summary>
		public CLCompany()
		{
			CNAddress1 = string.Empty;
			CNAddress2 = string.Empty;
			Name = string.Empty;
			CNPostalArea = string.Empty;
			CNPostalCode = string.Empty;
			CNStreetNo = string.Empty;
		}

		/// <summary>
		/// A shallow copy is enough because every member is an immutable string.
		/// </summary>
		public CLCompany Clone()
		{
			return (CLCompany)MemberwiseClone();
		}
	}
}
