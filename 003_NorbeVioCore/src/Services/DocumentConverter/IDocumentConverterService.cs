/*
 * Declares one asynchronous conversion that takes an HtmlToPdfInfo and yields a
 * DocumentConverterResult.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.Services.DocumentConverter
{
    public interface IDocumentConverterService
    {
        Task<DocumentConverterResult> ConvertHtmlToPdfAsync(HtmlToPdfInfo htmlToPdfInfo);
    }
}
