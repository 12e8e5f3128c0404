/*
 * Forms the root of a circuit list XML document. It joins the circuit list with company, customer,
 * order, installation, short-circuit, site address and site data sections, and maps each one to
 * its own child element.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "CircuitListDocument")]

	public class CircuitListDocument
	{
		[XmlElement(ElementName = "CircuitList")]
		public CircuitList CircuitList { get; set; }
		[XmlElement(ElementName = "CLCompany")]
		public CLCompany CLCompany { get; set; }
		[XmlElement(ElementName = "CLCustomer")]
		public CLCustomer CLCustomer { get; set; }
		[XmlElement(ElementName = "CLOrder")]
		public CLOrder CLOrder { get; set; }
		[XmlElement(ElementName = "Installation")]
		public Installation Installation { get; set; }
		[XmlElement(ElementName = "ShortCircuitValues")]
		public ShortCircuitValues ShortCircuitValues { get; set; }
		[XmlElement(ElementName = "SiteAddress")]
		public SiteAddress SiteAddress { get; set; }
		[XmlElement(ElementName = "SiteData")]
		public SiteData SiteData { get; set; }

		/// <summary>
		/// Creates every section up front, so a new document has all of them and Clone can call
		/// each section's Clone without null checks.
		/// </summary>
		public CircuitListDocument()
		{
			CircuitList = new CircuitList();
			CLCompany = new CLCompany();
			CLCustomer = new CLCustomer();
			CLOrder = new CLOrder();
			Installation = new Installation();
			ShortCircuitValues = new ShortCircuitValues();
			SiteAddress = new SiteAddress();
			SiteData = new SiteData();
		}

		/// <summary>
		/// Builds the copy section by section through each type's own Clone, so how deep each
		/// section is copied depends on that type.
		/// </summary>
		public CircuitListDocument Clone()
		{
			return new CircuitListDocument()
			{
				CircuitList = CircuitList.Clone(),
				CLCompany = CLCompany.Clone(),
				CLCustomer = CLCustomer.Clone(),
				CLOrder = CLOrder.Clone(),
				Installation = Installation.Clone(),
				ShortCircuitValues = ShortCircuitValues.Clone(),
				SiteAddress = SiteAddress.Clone(),
				SiteData = SiteData.Clone(),
			};
		}
	}
}
