/*
 * Queries one supplier's SOAP service for delivery and stock information on a list of articles and
 * converts the answer into the shared CheckSupplierStatusResponse shape. CheckSupplierStatus
 * builds a CheckSupplierRequest from the caller's query plus the credentials and customer number
 * fixed at construction. It hands the request to SoapHelper, which wraps it in a SOAP envelope,
 * posts it and reads back the payload, and then maps each returned line. CheckSupplierRequest and
 * OrderLine carry the XML element names and namespace that the serializer writes into the request
 * body.
 */
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Xml.Serialization;
using NorbeVio.Bll.Services.SupplierRemote.Soap.FennorixWEB;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB
{
    /// <summary>
    /// Holds no per-call state: every call builds a fresh request from the stored credentials, so
    /// one instance can serve repeated queries.
    /// </summary>
    public class BrodreneDahlClient : ISupplierCheckStatusClient
    {
        private readonly string _userName;
        private readonly string _password;
        private readonly string _customerNumber;
        private readonly SoapHelper _soapHelper;

        public BrodreneDahlClient(string serviceUrl, string userName, string password, string customerNumber)
        {
            _userName = userName;
            _password = password;
            _customerNumber = customerNumber;
            // The same credentials go to SoapHelper for HTTP authentication and also into the
            // request body below; the namespace argument is what SoapHelper combines with the
            // response type's root name when it looks up the payload element.
            _soapHelper = new SoapHelper(serviceUrl, userName, password, "http://www.dahl.no/");
        }

        public async Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery)
        {
            // The query's DeliveryDate fills both DeliveryDate and WantedDeliveryDate, and each
            // article becomes one OrderLine with its own date and quantity; the customer number
            // comes from the constructor, not from the query.
            var checkSupplierStatusRequest = new CheckSupplierRequest()
            {
                Password = _password,
                UserName = _userName,
                Order = new Order
                {
                    DeliveryDate = stockQuery.DeliveryDate,
                    CustomerNumber = _customerNumber,
                    DeliveryCollected = stockQuery.DeliveryCollected,
                    DeliveryPostalCode = stockQuery.DeliveryPostalCode,
                    OrderDate = stockQuery.OrderDate,
                    WantedDeliveryDate = stockQuery.DeliveryDate,
                    OrderLines = stockQuery.ArticleList.Select(item => new OrderLine
                    {
                        DeliveryDate = item.DeliveryDate,
                        ArticleNumber = item.ArticleNumber,
                        OrderQuantity = item.Quantity
                    }).ToList()
                },
            };

            var soapAction = "http://fennorix.no/WebService_HandymanWS/stockquery";
            // An HttpRequestException during the post comes back from SoapHelper as a
            // SupplierClientException, while XML or lookup errors in the response pass through
            // unchanged. In the mapping below ArticleQuantity and AvailableQuantity are fixed at
            // 0, OrderQuantity repeats QuantityWanted, and CurrentStock is cast to decimal.
            var response = await _soapHelper.InvokeSoap<CheckSupplierRequest, CheckSupplierResponse>(checkSupplierStatusRequest, soapAction);

            // A response line without an alternate article maps to a null AlternateArticle.
            return new CheckSupplierStatusResponse
            {
                ArticleList = response.ArticleList.Select(item => new CheckSupplierStatusResponse.Article
                {
                    ArticleNumber = item.ArticleNr,
                    QuantityForDelivery = item.QuantityForDelivery,
                    QuantityWanted = item.QuantityWanted,
                    ArticleQuantity = 0,
                    DeliveryDate = item.DeliveryDate,
                    AlternateArticle = item.AlternateArticle == null ? null : new CheckSupplierStatusResponse.ArticleShort
                    {
                        ArticleNumber = item.AlternateArticle.ArticleNr,
                        DeliveryDate = item.AlternateArticle.DeliveryDate,
                        ArticleName = item.AlternateArticle.ArticleName,
                        StockLevel = (decimal) item.AlternateArticle.CurrentStock,
                        External = item.AlternateArticle.External,
                        LeadTime = item.AlternateArticle.LeadTime,
                        SalesPackage = item.AlternateArticle.SalesPackage
                    },
                    LeadTime = item.LeadTime,
                    External = item.External,
                    SalesPackage = item.SalesPackage,
                    StockLevel = (decimal) item.CurrentStock,
                    AvailableQuantity = 0,
                    OrderQuantity = item.QuantityWanted,
                    WareHouseName = item.WareHouseName,
                    WareHouseNumber = item.WareHouseNr
                }).ToList()
            };
        }
    }

    /// <summary>
    /// Serialized as the only child of the SOAP body, so its root name and namespace decide which
    /// operation the service sees; the three properties become child elements in the same
    /// namespace.
    /// </summary>
    [XmlRoot(ElementName = "GetDeliveryInfo", Namespace = "http://www.dahl.no/")]
    public class CheckSupplierRequest
    {
        [XmlElement(ElementName = "userName", Namespace = "http://www.dahl.no/")]
        public string UserName { get; set; }

        [XmlElement(ElementName = "password", Namespace = "http://www.dahl.no/")]
        public string Password { get; set; }

        [XmlElement(ElementName = "order", Namespace = "http://www.dahl.no/")]
        public Order Order { get; set; }
    }

    /// <summary>
    /// One article line inside the order; XmlSerializer writes OrderQuantity as an integer and
    /// DeliveryDate as an xsd dateTime.
    /// </summary>
    [XmlRoot(ElementName = "OrderLine", Namespace = "http://www.dahl.no/")]
    public class OrderLine
    {
        [XmlElement(ElementName = "ArticleNumber", Namespace = "http://www.dahl.no/")]
        public string ArticleNumber { get; set; }

        [XmlElement(ElementName = "OrderQuantity", Namespace = "http://www.dahl.no/")]
        public int OrderQuantity { get; set; }

        [XmlElement(ElementName = "DeliveryDate", Namespace = "http://www.dahl.no/")]
        public DateTime DeliveryDate { get; set; }
    }
}
