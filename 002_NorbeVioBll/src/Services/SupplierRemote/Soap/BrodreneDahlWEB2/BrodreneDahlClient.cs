/*
 * Checks stock and delivery through a SOAP order service. The shared request is turned into a
 * proxy Order and sent with GetDeliveryInfoAsync, and each returned order line becomes a
 * CheckSupplierStatusResponse article. The proxy reports completion through an event, which a
 * TaskCompletionSource turns into an awaitable task. Timeout and communication exceptions, whether
 * thrown at once or delivered through the event, are passed to
 * SoapHelper.HandleCommunicationException, and its result is thrown.
 */
using NorbeVio.Bll.BrodreneDahlWS;
using System.Linq;
using System.Threading.Tasks;
using CheckSupplierStatusResponse = NorbeVio.Bll.Services.SupplierRemote.CheckSupplierStatusResponse;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB2
{
    public class BrodreneDahlClient : ISupplierQueryClient
    {
        /// <summary>
        /// These connection settings are fixed at construction; the user name and password travel
        /// as arguments of each call, not as binding credentials.
        /// </summary>
        private readonly string _serviceUrl;
        private readonly string _userName;
        private readonly string _password;
        private readonly string _customerNumber;

        public BrodreneDahlClient(
            string serviceUrl,
            string userName,
            string password,
            string customerNumber)
        {
            _serviceUrl = serviceUrl;
            _userName = userName;
            _password = password;
            _customerNumber = customerNumber;
        }

        public async Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQueryRequest)
        {
            // Both DeliveryDate and WantedDeliveryDate take the request's DeliveryDate; the
            // customer number comes from this client, not from the request.
            var order = new Bll.BrodreneDahlWS.Order
            {
                DeliveryDate = stockQueryRequest.DeliveryDate,
                CustomerNumber = _customerNumber,
                DeliveryCollected = System.Convert.ToBoolean(stockQueryRequest.DeliveryCollected),
                DeliveryPostalCode = stockQueryRequest.DeliveryPostalCode,
                OrderDate = stockQueryRequest.OrderDate,
                WantedDeliveryDate = stockQueryRequest.DeliveryDate,

                OrderLines = stockQueryRequest.ArticleList.Select(item=> new Bll.BrodreneDahlWS.OrderLine
                {
                    DeliveryDate = item.DeliveryDate,
                    ArticleNumber = item.ArticleNumber,
                    OrderQuantity = item.Quantity
                }).ToList()
            };

            try
            {
                // Transport security mode means the endpoint must be an https address.
                OrderServiceSoapClient serviceSoapClient = new OrderServiceSoapClient(
                    new System.ServiceModel.BasicHttpBinding
                    {
                        Security = { Mode = System.ServiceModel.BasicHttpSecurityMode.Transport }
                    },
                    new System.ServiceModel.EndpointAddress(_serviceUrl));

                var taskCompletionSource = new TaskCompletionSource<CheckSupplierStatusResponse>();
                // The handler is attached before the call starts, so a fast completion cannot be
                // missed.
                serviceSoapClient.GetDeliveryInfoCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        // The stored exception is rethrown at the await below, so a timeout or
                        // communication error here still reaches the catch blocks.
                        taskCompletionSource.SetException(args.Error);
                        return;
                    }

                    // SalesPackage and LeadTime are fixed at 1 and 0 rather than read from the
                    // reply. Valid false marks an unknown article, and the warehouse name, wanted
                    // quantity and alternate are left unset.
                    var result = new CheckSupplierStatusResponse
                    {
                        ArticleList = args.Result.OrderLines.Select(item => new CheckSupplierStatusResponse.Article
                        {
                            ArticleNumber = item.ArticleNumber,
                            UnknownArticle = !item.Valid,
                            QuantityForDelivery = item.OrderQuantity,
                            StockLevel = item.AvailableQuantity,
                            SalesPackage = 1,
                            LeadTime = 0,
                            DeliveryDate = item.DeliveryDate,
                            WareHouseNumber = item.WareHouseId
                        }).ToList()
                    };
                    taskCompletionSource.SetResult(result);
                };

                serviceSoapClient.GetDeliveryInfoAsync(_userName, _password, order);

                return await taskCompletionSource.Task;
            }
            catch (System.TimeoutException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }
    }
}
