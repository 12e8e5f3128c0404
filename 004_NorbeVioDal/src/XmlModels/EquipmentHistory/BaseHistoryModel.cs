/*
 * Shared base for history XML models: an ErrorMessage element, an Error flag derived from it, and
 * each subclass's own HasData test.
 */
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
	public abstract class BaseHistoryModel
	{
		[XmlElement(ElementName = "ErrorMessage")]
		public string ErrorMessage { get; set; }

		[XmlIgnore]
		public bool Error => !string.IsNullOrEmpty(ErrorMessage);

		[XmlIgnore]
		public abstract bool HasData { get; }
	}
}
