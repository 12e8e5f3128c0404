/*
 * Checks how XmlHelper.CreateXml turns an XmlEntry tree into XML. A dictionary passed to the
 * constructor becomes attributes, and null values are left out. LineAttributes become child
 * elements. A string argument becomes the element's text. The result is parsed back with XDocument
 * to read each part.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using NorbeVio.Core.Helpers.Xml;
using Xunit;

namespace NorbeVio.Tests.Bll
{
    public class XmlHelperTests
    {
        [Fact]
        public void ReportEntriesBecomeElementsWithAttributesValuesAndChildren()
        {
            var root = new XmlEntry("Document", new List<XmlEntry>
            {
                new XmlEntry("Settings", new Dictionary<string, object> { { "DecimalSeparator", "," }, { "Rate", 0.25 }, { "Missing", null } }),
                new XmlEntry("Installation") { LineAttributes = new Dictionary<string, object> { { "Name", "Tavle 1" } } },
                new XmlEntry("Participant", "Ola")
            });

            var document = XDocument.Parse(XmlHelper.CreateXml(root));

            var settings = document.Root.Element("Settings");
            Assert.Equal(",", (string)settings.Attribute("DecimalSeparator"));
            // The double 0.25 is expected as the attribute text "0.25".
            Assert.Equal("0.25", (string)settings.Attribute("Rate"));
            // The entry with a null value produces no attribute at all, not an empty one.
            Assert.Null(settings.Attribute("Missing"));
            // The LineAttributes entry is read as a child element, not as an attribute.
            Assert.Equal("Tavle 1", (string)document.Root.Element("Installation").Element("Name"));
            Assert.Equal("Ola", (string)document.Root.Element("Participant"));
        }
    }
}
