/*
 * Applies XSLT either from files to an HTML output file, with a bool result, or in memory on
 * strings.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IXsltManager
    {
        Task<bool> TransformToHtmlAsync(string xmlFilePath, string xsltFilePath, string outputHtmlFilePath);

        Task<string> ApplyXslt(string xml, string xslt);
    }
}
