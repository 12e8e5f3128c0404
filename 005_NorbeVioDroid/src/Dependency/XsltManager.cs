/*
 * Runs XSLT transformations with XslCompiledTransform, either file to file or string to string.
 * Both methods do the work synchronously and return already-completed tasks.
 */
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;
using NorbeVio.Bll.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.XsltManager))]
namespace NorbeVio.Droid.Dependency
{
    /// <summary>
    /// source: https://forums.xamarin.com/discussion/30501/applying-xml-transformation
    /// </summary>
    public class XsltManager : IXsltManager
    {
        /// <see cref="IXsltManager.TransformToHtmlAsync(xmlFilePath, xsltFilePath, outputHtmlFilePath)"/>.
        public Task<bool> TransformToHtmlAsync(string xmlFilePath, string xsltFilePath, string outputHtmlFilePath)
        {
            var transformer = new XslCompiledTransform();
            // Load or transform errors are thrown directly by the call rather than stored in the
            // returned task.
            transformer.Load(xsltFilePath);
            transformer.Transform(xmlFilePath, outputHtmlFilePath);

            // True whenever the transform did not throw.
            return Task.FromResult(true);
        }

        /// <see cref="IXsltManager.ApplyXslt(xml, xslt)"/>.
        public Task<string> ApplyXslt(string xml, string xslt)
        {
            var strWriter = new StringWriter();
            var transform = new XslCompiledTransform();
            // With XmlResolver set to null, these readers do not fetch external DTDs or entities.
            transform.Load(new XmlTextReader(new StringReader(xslt)) { XmlResolver = null });
            // Runs with no stylesheet parameters and collects the whole output in memory.
            transform.Transform(
                new XmlTextReader(new StringReader(xml)) { XmlResolver = null },
                new XsltArgumentList(),
                strWriter);

            return Task.FromResult(strWriter.ToString());
        }
    }
}
