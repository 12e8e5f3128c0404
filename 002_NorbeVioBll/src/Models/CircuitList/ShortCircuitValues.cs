/*
 * Holds one set of short-circuit values read from and written to XML attributes. Each value is
 * stored as raw attribute text, and an [XmlIgnore] typed property converts it. The four current
 * values become nullable doubles, and their four type codes become integers defaulting to 1. The
 * serializer sees only the text properties, so unparsable input survives a round trip unless a
 * typed setter overwrites it.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Bll.Models.CircuitList
{
    [XmlRoot(ElementName = "ShortCircuitValues")]
    public class ShortCircuitValues
    {
        #region Properties

        [XmlAttribute(AttributeName = "Distribution")]
        public string Distribution { get; set; }

        [XmlAttribute(AttributeName = "FeedFrom")]
        public string FeedFrom { get; set; }

        [XmlAttribute(AttributeName = "IjMax")]
        public string IjMaxAsText { get; set; }

        [XmlIgnore]
        public double? IjMax
        {
            // Parsing is delegated to NumberHelper.GetDouble. The setter writes invariant-culture
            // text, so 2.5 is stored as "2.5" whatever the device culture, and null becomes an
            // empty attribute.
            get { return NumberHelper.GetDouble(IjMaxAsText); }
            set { IjMaxAsText = value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty; }
        }

        [XmlAttribute(AttributeName = "IjMaxType")]
        public string IjMaxTypeAsText { get; set; }

        [XmlIgnore]
        public int IjMaxType
        {
            // If the text is not an integer, the getter writes "1" back and returns 1, so merely
            // reading the type repairs the attribute. For example, empty text reads as 1, and the
            // next serialization emits "1". The other three type getters behave the same way.
            get
            {
                int result;
                if (int.TryParse(IjMaxTypeAsText, out result))
                {
                    return result;
                }
                else
                {
                    IjMaxTypeAsText = "1";
                    return 1;
                }
            }
            set { IjMaxTypeAsText = value.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlAttribute(AttributeName = "IjMin")]
        public string IjMinAsText { get; set; }

        [XmlIgnore]
        public double? IjMin
        {
            get { return NumberHelper.GetDouble(IjMinAsText); }
            set { IjMinAsText = value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty; }
        }

        [XmlAttribute(AttributeName = "IjMinType")]
        public string IjMinTypeAsText { get; set; }

        [XmlIgnore]
        public int IjMinType
        {
            get
            {
                int result;
                if (int.TryParse(IjMinTypeAsText, out result))
                {
                    return result;
                }
                else
                {
                    IjMinTypeAsText = "1";
                    return 1;
                }
            }
            set { IjMinTypeAsText = value.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlAttribute(AttributeName = "IkMax")]
        public string IkMaxAsText { get; set; }

        [XmlIgnore]
        public double? IkMax
        {
            get { return NumberHelper.GetDouble(IkMaxAsText); }
            set { IkMaxAsText = value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty; }
        }

        [XmlAttribute(AttributeName = "IkMaxType")]
        public string IkMaxTypeAsText { get; set; }

        [XmlIgnore]
        public int IkMaxType
        {
            get
            {
                int result;
                if (int.TryParse(IkMaxTypeAsText, out result))
                {
                    return result;
                }
                else
                {
                    IkMaxTypeAsText = "1";
                    return 1;
                }
            }
            set { IkMaxTypeAsText = value.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlAttribute(AttributeName = "IkMin")]
        public string IkMinAsText { get; set; }

        [XmlIgnore]
        public double? IkMin
        {
            get { return NumberHelper.GetDouble(IkMinAsText); }
            set { IkMinAsText = value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty; }
        }

        [XmlAttribute(AttributeName = "IkMinType")]
        public string IkMinTypeAsText { get; set; }

        [XmlIgnore]
        public int IkMinType
        {
            get
            {
                int result;
                if (int.TryParse(IkMinTypeAsText, out result))
                {
                    return result;
                }
                else
                {
                    IkMinTypeAsText = "1";
                    return 1;
                }
            }
            set { IkMinTypeAsText = value.ToString(CultureInfo.InvariantCulture); }
        }

        [XmlAttribute(AttributeName = "Type")]
        public string Type { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Measured values start empty and the four type codes start at "1", matching the fallback
        /// the type getters apply. Empty strings rather than null also make the serializer write
        /// each attribute instead of skipping it.
        /// </summary>
        public ShortCircuitValues()
        {
            Distribution = string.Empty;
            FeedFrom = string.Empty;
            IjMaxAsText = string.Empty;
            IjMinAsText = string.Empty;
            IkMaxAsText = string.Empty;
            IkMinAsText = string.Empty;
            IkMaxTypeAsText = "1";
            IkMinTypeAsText = "1";
            IjMaxTypeAsText = "1";
            IjMinTypeAsText = "1";
            Type = string.Empty;
        }

        #endregion

        /// <summary>
        /// MemberwiseClone copies the fields, and since all of them are strings, which cannot
        /// change in place, the clone shares nothing mutable with the original.
        /// </summary>
        public ShortCircuitValues Clone() => MemberwiseClone() as ShortCircuitValues;
    }
}
