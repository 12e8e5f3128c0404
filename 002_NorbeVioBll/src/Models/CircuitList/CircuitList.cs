/*
 * Holds the repeated Circuit elements of a CircuitList and its Version attribute, which a new list
 * sets to "2".
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
	[XmlRoot(ElementName = "CircuitList")]
	public class CircuitList
	{
		[XmlElement(ElementName = "Circuit")]
		public List<Circuit> Circuit { get; set; }
		[XmlAttribute(AttributeName = "Version")]
		public string Version { get; set; }

		public CircuitList()
		{
			Circuit = new List<Circuit>();
			Version = "2";
		}

		/// <summary>
		/// Clones each circuit too, so editing a copy's circuits leaves the original untouched.
		/// </summary>
		public CircuitList Clone()
		{
			return new CircuitList()
			{
				Version = Version,
				Circuit = new List<Circuit>(Circuit.Select(item => item.Clone()))
			};
		}
	}
}
