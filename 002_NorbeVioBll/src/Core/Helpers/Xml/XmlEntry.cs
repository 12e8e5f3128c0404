using System.Collections.Generic;

namespace NorbeVio.Core.Helpers.Xml
{
    /// <summary>
    /// One element of a generated XML document: a tag with attributes, and either a text value or
    /// child entries.
    /// </summary>
    public class XmlEntry
    {
        public XmlEntry(string tag)
        {
            Tag = tag;
        }

        public XmlEntry(string tag, string value)
            : this(tag)
        {
            Value = value;
        }

        public XmlEntry(string tag, IDictionary<string, object> attributes)
            : this(tag)
        {
            Attributes = attributes;
        }

        public XmlEntry(string tag, IList<XmlEntry> subentries)
            : this(tag)
        {
            Subentries = subentries;
        }

        public XmlEntry(string tag, IDictionary<string, object> attributes, IList<XmlEntry> subentries)
            : this(tag)
        {
            Attributes = attributes;
            Subentries = subentries;
        }

        public string Tag { get; set; }

        public string Value { get; set; }

        public IDictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Values written as child elements, one per key, before the subentries.
        /// </summary>
        public IDictionary<string, object> LineAttributes { get; set; }

        public IList<XmlEntry> Subentries { get; set; }
    }
}
