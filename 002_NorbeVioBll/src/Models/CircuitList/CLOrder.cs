/*
 * Carries the order number as an XML attribute that starts empty; Clone returns a shallow copy of
 * that single string.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "CLOrder")]
	public class CLOrder
	{
		[XmlAttribute(AttributeName = "OrderNo")]
		public string OrderNo { get; set; }

		public CLOrder()
		{
			OrderNo = string.Empty;
		}

		public CLOrder Clone()
		{
			return (CLOrder)MemberwiseClone();
		}
	}
}
