/*
 * Turns order XML into a supplier format by loading an XSLT stylesheet embedded in this assembly
 * under the SupplierRemote Resources namespace. Both the XML and the stylesheet are handed to the
 * platform IXsltManager, obtained from the Xamarin.Forms DependencyService.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Logging;
using Xamarin.Forms;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    static class FormatterCommon
    {
        private static readonly Assembly Assembly;

        static FormatterCommon()
        {
            Assembly = typeof(FormatterCommon).GetTypeInfo().Assembly;
        }

        public static async Task<string> ApplyXslt(string xml, string xsltFileName)
        {
            var xsltManager = DependencyService.Get<IXsltManager>();

            // An unknown file name gives a null stream, and the StreamReader constructor then
            // throws.
            using (var stream = Assembly.GetManifestResourceStream($"NorbeVio.Bll.Services.SupplierRemote.Resources.{xsltFileName}"))
            {
                string xslt = new StreamReader(stream).ReadToEnd();
                return await xsltManager.ApplyXslt(xml, xslt);
            }
        }
    }
}
