/*
 * Turns a tree of XmlEntry objects into an XML string: CreateXml puts the root element in a
 * document, and CreateElement builds each element and calls itself for every non-null subentry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace NorbeVio.Core.Helpers.Xml
{
    public static class XmlHelper
    {
        /// <summary>
        /// Writes the entry tree as an XML document. Attributes with a null value are left out;
        /// other values are written in the invariant culture.
        /// </summary>
        public static string CreateXml(XmlEntry rootEntry)
        {
            var document = new XDocument(new XDeclaration("1.0", "utf-8", null), CreateElement(rootEntry));
            // XDocument.ToString leaves out the declaration, so the declaration is written by hand
            // on its own line above the elements.
            return document.Declaration + Environment.NewLine + document.ToString();
        }

        private static XElement CreateElement(XmlEntry entry)
        {
            // Encoding keeps names that are not valid in XML usable; for example, the tag "order
            // line" becomes "order_x0020_line".
            var element = new XElement(XmlConvert.EncodeLocalName(entry.Tag));
            if (entry.Attributes != null)
            {
                foreach (var attribute in entry.Attributes.Where(a => a.Value != null))
                {
                    element.SetAttributeValue(XmlConvert.EncodeLocalName(attribute.Key), Convert.ToString(attribute.Value, CultureInfo.InvariantCulture));
                }
            }
            if (entry.LineAttributes != null)
            {
                // The children come in a fixed order: line attributes, then the text value, then
                // subentries. A null line value becomes an empty element.
                element.Add(entry.LineAttributes.Select(line => new XElement(XmlConvert.EncodeLocalName(line.Key), Convert.ToString(line.Value, CultureInfo.InvariantCulture))));
            }
            if (entry.Value != null)
            {
                element.Add(new XText(entry.Value));
            }
            if (entry.Subentries != null)
            {
                element.Add(entry.Subentries.Where(s => s != null).Select(CreateElement));
            }
            return element;
        }
    }
}
