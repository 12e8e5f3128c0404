/*
 * Carries the customer number as an XML attribute that starts empty; Clone's shallow copy suffices
 * since it holds only a string.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "CLCustomer")]
	public class CLCustomer
	{
		[XmlAttribute(AttributeName = "CCustomerNo")]
		public string CCustomerNo { get; set; }

		public CLCustomer()
		{
			CCustomerNo = string.Empty;
		}

		public CLCustomer Clone()
		{
			return (CLCustomer)MemberwiseClone();
		}
	}
}
