/*
 * Converts between objects and XML strings with XmlSerializer: Parse reads a string into a T, and
 * Serialize writes an object by its runtime type.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace NorbeVio.Core.Helpers.Xml
{
    public static class XmlParser
    {
        public static T Parse<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes the object as UTF-8 XML. With omitNamespaces the xsi and xsd declarations are
        /// left out of the root element.
        /// </summary>
        public static string Serialize(object value, bool omitNamespaces = false)
        {
            // GetType needs a real object, so a null value throws here.
            var serializer = new XmlSerializer(value.GetType());
            var namespaces = new XmlSerializerNamespaces();
            if (omitNamespaces)
            {
                // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding
                // its default xsi and xsd declarations.
                namespaces.Add(string.Empty, string.Empty);
            }
            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark. The writer is disposed before
                // ToArray so that all output is flushed to the stream.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    serializer.Serialize(writer, value, omitNamespaces ? namespaces : null);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
