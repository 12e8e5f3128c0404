/*
 * Posts a CheckSupplierStatusRequest as UTF-8 text/xml to one configured URL and parses the reply
 * straight into CheckSupplierStatusResponse, with no mapping through the REST StockQuery types. A
 * thrown HttpRequestException becomes a ConnectionFails SupplierClientException. A reply that
 * won't parse is reparsed as an ErrorResponse to build a DataError message. If that reparse also
 * fails, a localized generic message is used instead.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Services.SupplierRemote.Rest
{
    internal class SupplierCheckStatusRestClient : ISupplierCheckStatusClient
    {
        private readonly string _url;

        public SupplierCheckStatusRestClient(string url)
        {
            _url = url;
        }

        public async Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                // The request object goes to XmlParser unchanged; no conversion to
                // StockQueryRequest happens here.
                HttpContent content = new StringContent(
                    XmlParser.Serialize(stockQuery),
                    Encoding.UTF8,
                    "text/xml");

                string xmlContent;
                try
                {
                    // The body is read inside the using block because the response and its content
                    // are disposed when the block ends.
                    using (HttpResponseMessage response = await httpClient.PostAsync(_url, content))
                    {
                        xmlContent = await response.Content.ReadAsStringAsync();
                        var success = response.IsSuccessStatusCode;
                    }
                }
                catch (HttpRequestException ex)
                {
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConnectionFails,
                        ex.Message,
                        ex);
                }

                try
                {
                    return XmlParser.Parse<CheckSupplierStatusResponse>(xmlContent);
                }
                catch (System.Exception ex)
                {
                    string errorMessage;
                    try
                    {
                        var errorResponse = XmlParser.Parse<ErrorResponse>(xmlContent);
                        // Concatenation turns a null code or message into an empty string, so an
                        // empty Error element yields just " - ".
                        errorMessage = errorResponse.ErrorCode + " - " + errorResponse.ErrorMessage;
                    }
                    catch (System.Exception)
                    {
                        throw new SupplierClientException(
                            SupplierClientException.ExceptionReason.DataError,
                            SharedStrings.SupplierRemove_UnknownWholesalerError,
                            ex);
                    }
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.DataError,
                        errorMessage);
                }
            }
        }
    }
}
