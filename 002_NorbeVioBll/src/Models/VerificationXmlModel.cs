/*
 * XML shape of one order verification: its result, order id, finished flag, invoice and
 * participant status, and descriptive texts.
 */
using System.Xml.Serialization;
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Fixes the XML type name as "Verfication", spelled as it stands, independently of the class
    /// name.
    /// </summary>
    [XmlType("Verfication")]
    public class VerificationXmlModel
    {
        [XmlElement("Result")]
        public VerificationResult Result { get; set; }

        /// <summary>
        /// Element names differ from some property names, so XML keys such as IdOrdre stay fixed
        /// when properties are renamed.
        /// </summary>
        [XmlElement("IdOrdre")]
        public int OrderId { get; set; }

        [XmlElement("Finished")]
        public bool IsFinished { get; set; }

        [XmlElement("InvoiceStatus")]
        public Enums.InvoiceStatus InvoiceStatus { get; set; }

        /// <summary>
        /// Start and finish dates are kept as raw text and are never parsed.
        /// </summary>
        [XmlElement("StartDate")]
        public string StartDate { get; set; }

        [XmlElement("FinishDate")]
        public string FinishDate { get; set; }

        [XmlElement("MainParticipant")]
        public string MainParticipant { get; set; }

        [XmlElement("CustomerNo")]
        public string CustomerNumber { get; set; }

        [XmlElement("CustomerName")]
        public string CustomerName { get; set; }

        [XmlElement("Workplace")]
        public string Workplace { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("PartcipantStatus")]
        public Enums.ParticipantStatus ParticipantStatus { get; set; }
    }
}
