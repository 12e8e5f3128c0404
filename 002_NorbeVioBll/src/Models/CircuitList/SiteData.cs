/*
 * Describes a site's electrical supply as XML attributes kept as text, with typed views for system
 * voltage and frequency. A new instance has all text empty except FeedLine, which starts at "0".
 */
using System.Globalization;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Models.CircuitList
{
    [XmlRoot(ElementName = "SiteData")]
    public class SiteData
    {
        private const string DefaultFeedLine = "0";

        private string _feedLineAsText;

        #region Properties

        [XmlAttribute(AttributeName = "ConnectionPlace")]
        public string ConnectionPlace { get; set; }

        [XmlAttribute(AttributeName = "DistributingSystem")]
        public string DistributingSystem { get; set; }

        [XmlAttribute(AttributeName = "EarthElectrodeType")]
        public string EarthElectrodeType { get; set; }

        /// <summary>
        /// A plain pass-through to the backing field, with no parsing or validation.
        /// </summary>
        [XmlAttribute(AttributeName = "FeedLine")]
        public string FeedLine
        {
            get { return _feedLineAsText; }
            set { _feedLineAsText = value; }
        }

        [XmlAttribute(AttributeName = "FeedLineType")]
        public string FeedLineType { get; set; }

        [XmlAttribute(AttributeName = "ProtectionFront")]
        public string ProtectionFront { get; set; }

        [XmlAttribute(AttributeName = "SystemFrequency")]
        public string SystemFrequencyAsText { get; set; }

        [XmlAttribute(AttributeName = "SystemVoltage")]
        public string SystemVoltageAsText { get; set; }

        /// <summary>
        /// Returns null when the text is not an integer, empty text included. Setting null stores
        /// an empty string, so null round-trips.
        /// </summary>
        [XmlIgnore]
        public int? SystemVoltage
        {
            get
            {
                int systemVoltage;

                if (int.TryParse(SystemVoltageAsText, out systemVoltage))
                {
                    return systemVoltage;
                }
                return null;
            }
            set { SystemVoltageAsText = value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty; }
        }

        /// <summary>
        /// Unlike voltage, an unparsable or empty frequency reads as 0, so 0 and a missing value
        /// look the same. For example, "50" reads as 50 and "" reads as 0.
        /// </summary>
        [XmlIgnore]
        public int SystemFrequency
        {
            get
            {
                int systemFrequency;

                if (int.TryParse(SystemFrequencyAsText, out systemFrequency))
                {
                    return systemFrequency;
                }
                return 0;
            }
            set { SystemFrequencyAsText = value.ToString(); }
        }


        #endregion

        #region Constructors

        public SiteData()
        {
            ConnectionPlace = string.Empty;
            DistributingSystem = string.Empty;
            EarthElectrodeType = string.Empty;
            FeedLineType = string.Empty;
            ProtectionFront = string.Empty;
            SystemFrequencyAsText = string.Empty;
            SystemVoltageAsText = string.Empty;
            FeedLine = DefaultFeedLine;
        }

        #endregion

        /// <summary>
        /// Shallow copy; all fields, including the feed-line backing field, are strings, so the
        /// copy shares nothing that could change.
        /// </summary>
        public SiteData Clone() => MemberwiseClone() as SiteData;
    }
}
