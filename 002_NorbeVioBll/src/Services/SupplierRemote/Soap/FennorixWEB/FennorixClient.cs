/*
 * Asks another supplier's stock service for the availability of a list of articles through a
 * generated WCF client and maps the reply into CheckSupplierStatusResponse. The generated client
 * reports completion through the stockqueryCompleted event, so CheckSupplierStatus bridges that
 * event to a task with a TaskCompletionSource and awaits it. Service errors placed on that task,
 * as well as timeout and communication errors, are turned into SupplierClientException through
 * SoapHelper.HandleCommunicationException.
 */
using NorbeVio.Bll.FennoRixWS;
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.FennorixWEB
{
    /// <summary>
    /// Keeps only the endpoint and credentials; a new WCF client and binding are built on each
    /// call.
    /// </summary>
    class FennorixClient : ISupplierQueryClient
    {
        private readonly string _serviceUrl;
        private readonly string _userName;
        private readonly string _password;

        public FennorixClient(string serviceUrl, string userName, string password)
        {
            _serviceUrl = serviceUrl;
            _userName = userName;
            _password = password;
        }

        public async Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQueryRequest)
        {
            // Article numbers must be numeric: Convert.ToUInt32 throws FormatException or
            // OverflowException otherwise. Because ToArray runs before the try block, that
            // exception reaches the caller as it is, not as a SupplierClientException. WareHouseNr
            // and Quantity are narrowed to uint with plain casts.
            var stockQuery = new StockQuery()
            {
                WareHouseNr = (uint)stockQueryRequest.WareHouseNr,
                user = this._userName,
                password = this._password,
                ArticleList = stockQueryRequest.ArticleList.Select(item => new ArrayOfStockQueryArticleArticle()
                {
                    Quantity = (uint) item.Quantity,
                    ArticleNr = Convert.ToUInt32(item.ArticleNumber),
                    ReturnAlternate = Convert.ToUInt32(item.ShouldReturnAlternate),
                }).ToArray()
            };

            try
            {
                // Transport security mode means the binding only accepts an https endpoint
                // address.
                var webService_HandymanWsSoapClient = new WebService_HandymanWSSoapClient(new BasicHttpBinding
                {
                    Security = { Mode = BasicHttpSecurityMode.Transport }
                }, new EndpointAddress(_serviceUrl));

                var tcs = new TaskCompletionSource<CheckSupplierStatusResponse>();
                // The handler is attached before stockqueryAsync starts the call so that it is in
                // place when the completion is raised; the task is faulted or completed from
                // inside it.
                webService_HandymanWsSoapClient.stockqueryCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        tcs.SetException(args.Error);
                        return;
                    }

                    // UnknownArticle is true only for the literal string "yes". Numeric fields are
                    // cast to int, ArticleNr and WareHouseNr are turned back into strings, and
                    // AvailableQuantity is fixed at 0.
                    var response = new CheckSupplierStatusResponse
                    {
                        ArticleList = args.Result.ArticleList.Select(item => new CheckSupplierStatusResponse.Article
                        {
                            ArticleNumber = item.ArticleNr.ToString(),
                            QuantityForDelivery = (int)item.QuantityForDelivery,
                            QuantityWanted = (int)item.QuantityWanted,
                            DeliveryDate = item.DeliveryDate,
                            AlternateArticle = item.AlternateArticle != null ? new CheckSupplierStatusResponse.ArticleShort
                            {
                                ArticleNumber = item.AlternateArticle.ArticleNr.ToString(),
                                DeliveryDate = item.AlternateArticle.DeliveryDate,
                                ArticleName = item.AlternateArticle.ArticleName,
                                StockLevel = (int)item.AlternateArticle.CurrentStock,
                                External = item.AlternateArticle.External,
                                LeadTime = (int)item.AlternateArticle.LeadTime,
                                SalesPackage = (int) item.AlternateArticle.SalesPackage
                            } : null,
                            LeadTime = (int) item.LeadTime,
                            External = item.External,
                            SalesPackage = (int)item.SalesPackage,
                            StockLevel = (int)item.CurrentStock,
                            AvailableQuantity = 0,
                            UnknownArticle = item.unknownArticleNumber == "yes",
                            OrderQuantity = (int) item.QuantityWanted,
                            WareHouseName = item.WareHouseName,
                            WareHouseNumber = item.WareHouseNr.ToString(),
                        }).ToList()
                    };

                    tcs.SetResult(response);
                };
                webService_HandymanWsSoapClient.stockqueryAsync(stockQuery);

                // Awaiting rethrows the error set on the task, which is how a service-side
                // TimeoutException or CommunicationException reaches the catch blocks below.
                return await tcs.Task;
            }
            catch (TimeoutException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }
    }
}
