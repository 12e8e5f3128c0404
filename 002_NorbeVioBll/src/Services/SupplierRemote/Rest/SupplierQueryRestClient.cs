/*
 * Sends a supplier stock query over REST: the shared CheckSupplierStatusRequest is mapped to
 * StockQueryRequest, posted as UTF-8 text/xml, and the StockQueryResponse is mapped back to
 * CheckSupplierStatusResponse. Failures are split by stage. A thrown HttpRequestException or a
 * non-success status is logged and raised as ConnectionFails. Anything thrown while parsing or
 * mapping the body is raised as DataError, and for DataError the body is reparsed as ErrorResponse
 * so the supplier's own code and message reach the caller when present.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Services.SupplierRemote.Rest
{
    internal class SupplierQueryRestClient : ISupplierQueryClient
    {
        private readonly string _url;

        public SupplierQueryRestClient(string url)
        {
            _url = url;
        }

        public async Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery)
        {
            // WareHouseNr goes out as a string via ToString, and each article keeps its number and
            // quantity; an empty ArticleList sends an empty ArticleList element.
            var query = new StockQueryRequest
            {
                WareHouseNr = stockQuery.WareHouseNr.ToString(),
                ArticleList = stockQuery.ArticleList.Select(item => new StockQueryRequest.Article
                {
                    ArticleNr = item.ArticleNumber,
                    Quantity = item.Quantity,
                    ReturnAlternate = System.Convert.ToInt32(item.ShouldReturnAlternate)
                }).ToList()
            };

            using (HttpClient httpClient = new HttpClient())
            {
                HttpContent content = new StringContent(
                    XmlParser.Serialize(query, true),
                    Encoding.UTF8,
                    "text/xml");

                // These three values are captured inside the using block because the response is
                // disposed before they are checked.
                string xmlContent;
                bool success;
                System.Net.HttpStatusCode errorStatusCode;

                try
                {
                    using (HttpResponseMessage response = await httpClient.PostAsync(_url, content))
                    {
                        xmlContent = await response.Content.ReadAsStringAsync();
                        success = response.IsSuccessStatusCode;
                        errorStatusCode = response.StatusCode;
                    }
                }
                catch (HttpRequestException ex)
                {
                    // The URL is logged with the exception before it is wrapped, so the target
                    // shows up in the logs.
                    Logger.Warning(_url, ex);
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConnectionFails,
                        ex.Message,
                        ex);
                }

                if (!success)
                {
                    // Only the first 200 characters of the body are logged: a 50-character body
                    // appears whole, while a 1000-character one is cut at 200.
                    Logger.Warning(_url + ", http code " + errorStatusCode + ": " + xmlContent.Substring(0, System.Math.Min(200, xmlContent.Length)));

                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConnectionFails,
                        SharedStrings.SupplierRemove_UnknownWholesalerError);
                }

                // Any exception inside this block ends in the DataError path below. That includes
                // parse errors and mapping errors, such as Select throwing on a null ArticleList.
                try
                {
                    StockQueryResponse result = XmlParser.Parse<StockQueryResponse>(xmlContent);

                    return new CheckSupplierStatusResponse
                    {
                        ArticleList = result.ArticleList.Select(item =>
                            new CheckSupplierStatusResponse.Article
                            {
                                WareHouseNumber = item.WareHouseNr,
                                WareHouseName = item.WareHouseName,
                                ArticleNumber = item.ArticleNr,
                                StockLevel = item.CurrentStock,
                                QuantityWanted = item.QuantityWanted,
                                QuantityForDelivery = item.QuantityForDelivery,
                                SalesPackage = item.SalesPackage,
                                UnknownArticle = item.UnknownArticleNumber == "yes",
                                External = item.External,
                                LeadTime = item.LeadTime,
                                DeliveryDate = item.DeliveryDate,
                                AlternateArticle = item.AlternateArticle != null
                                    ? new CheckSupplierStatusResponse.ArticleShort
                                    {
                                        ArticleNumber = item.AlternateArticle.ArticleNr,
                                        ArticleName = item.AlternateArticle.ArticleName,
                                        StockLevel = item.AlternateArticle.CurrentStock,
                                        SalesPackage = item.AlternateArticle.SalesPackage,
                                        External = item.AlternateArticle.External,
                                        LeadTime = item.AlternateArticle.LeadTime,
                                        DeliveryDate = item.AlternateArticle.DeliveryDate
                                    }
                                    : null
                            }).ToList()
                    };
                }
                catch (System.Exception ex)
                {
                    string errorMessage;
                    try
                    {
                        ErrorResponse errorResponse = XmlParser.Parse<ErrorResponse>(xmlContent);
                        // Null parts become empty strings in the concatenation, so the message is
                        // never null.
                        errorMessage = errorResponse.ErrorCode + " - " + errorResponse.ErrorMessage;
                    }
                    catch (System.Exception)
                    {
                        // The body is neither a stock reply nor an error reply, so the localized
                        // generic text is used and the first parse failure is kept as the inner
                        // exception.
                        throw new SupplierClientException(
                            SupplierClientException.ExceptionReason.DataError,
                            SharedStrings.SupplierRemove_UnknownWholesalerError,
                            ex);
                    }
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.DataError,
                        errorMessage,
                        ex);
                }
            }
        }
    }
}
