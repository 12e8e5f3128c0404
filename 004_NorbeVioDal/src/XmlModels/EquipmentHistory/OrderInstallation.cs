/*
 * Describes one installation attached to an order as a flat XmlSerializer record with no logic.
 * Inside OrderReportHistoryModel it is read from OrderInnstallation items rather than under this
 * OrderInstallation root name, because the XmlArrayItem name applies when the record is nested.
 */
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "OrderInstallation")]
    public class OrderInstallation
    {
        /// <summary>
        /// OrderNumber and InstallationID are ints and read back as 0 when their elements are
        /// missing.
        /// </summary>
        [XmlElement(ElementName = "OrderNumber")]
        public int OrderNumber { get; set; }

        [XmlElement(ElementName = "InstallationID")]
        public int InstallationID { get; set; }

        [XmlElement(ElementName = "InstallationName")]
        public string InstallationName { get; set; }

        [XmlElement(ElementName = "InstallationBackofficeID")]
        public string InstallationBackofficeID { get; set; }

        [XmlElement(ElementName = "Manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement(ElementName = "Model")]
        public string Model { get; set; }

        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlElement(ElementName = "Placed")]
        public string Placed { get; set; }

        [XmlElement(ElementName = "Serves")]
        public string Serves { get; set; }
    }
}
