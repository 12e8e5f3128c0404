// Stands in for the two SOAP stock queries SupplierClientFactory (002 Services/SupplierRemote) reaches at "https://" +
// VSServerIP + VSKommando (SOAP 1.1, over the TLS port): Fennorix's stockquery (FennorixClient, FennoRixWS; at
// /WebService_HandymanWS.asmx; login in the StockQuery's user and password attributes) and Brødrene Dahl's
// GetDeliveryInfo (BrodreneDahlWEB2/BrodreneDahlClient, BrodreneDahlWS; at /OrderService.asmx; login in userName and
// password). Both answer from the data file's "suppliers" stock as the REST stock query does: Fennorix from the asked
// warehouse; Brødrene Dahl, asked for no warehouse, from the warehouse holding the most of each article.
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml;
using System.Xml.Linq;

namespace WebServices
{
    public static class SupplierStockSoap
    {
        private static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Fennorix = "http://fennorix.no/";
        private static readonly XNamespace FennorixQuery = "http://Fennorix.Handyman.Schemas/StockQueryRequest";
        private static readonly XNamespace FennorixAnswer = "http://Fennorix.Handyman.Schemas/StockQueryResponse";
        private static readonly XNamespace Dahl = "http://www.dahl.no/";

        public static bool Serves(string soapAction) =>
            soapAction.Trim('"') == "http://fennorix.no/WebService_HandymanWS/stockquery" || soapAction.Trim('"') == "http://www.dahl.no/GetDeliveryInfo";

        public static Reply Answer(DataStore store, string body)
        {
            var section = store.Section("suppliers");
            var call = XDocument.Parse(body).Root.Element(Envelope + "Body").Elements().First();
            var query = call.Element(FennorixQuery + "StockQuery");
            var user = query != null ? (string)query.Attribute("user") : (string)call.Element(Dahl + "userName");
            var password = query != null ? (string)query.Attribute("password") : (string)call.Element(Dahl + "password");
            if (!DataStore.List(section, "users").OfType<JsonObject>().Any(u => (string)u["user"] == user && (string)u["password"] == password))
            {
                return Soap(new XElement(Envelope + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Unknown user or wrong password")), 500);
            }
            var stock = DataStore.List(section, "stock").OfType<JsonObject>().ToList();
            return Soap(query != null ? StockQuery(stock, query) : DeliveryInfo(stock, call.Element(Dahl + "order")));
        }

        /// <summary>
        /// Each asked article at the asked warehouse: its stock, what can be delivered now and when; an unknown one marked.
        /// </summary>
        private static XElement StockQuery(System.Collections.Generic.List<JsonObject> stock, XElement query)
        {
            var warehouse = (string)query.Element("WareHouseNr");
            var articles = new XElement(FennorixAnswer + "ArticleList");
            foreach (var asked in query.Element("ArticleList")?.Elements("Article") ?? Enumerable.Empty<XElement>())
            {
                var number = (string)asked.Element("ArticleNr");
                var quantity = (int)asked.Element("Quantity");
                var item = stock.FirstOrDefault(s => (string)s["warehouse"] == warehouse && (string)s["article"] == number);
                if (item == null)
                {
                    articles.Add(new XElement(FennorixAnswer + "Article", new XAttribute("unknownArticleNumber", "yes"),
                        new XElement(FennorixAnswer + "WareHouseNr", warehouse), new XElement(FennorixAnswer + "ArticleNr", number),
                        new XElement(FennorixAnswer + "QuantityWanted", quantity)));
                    continue;
                }
                articles.Add(new XElement(FennorixAnswer + "Article",
                    new XElement(FennorixAnswer + "WareHouseNr", warehouse),
                    new XElement(FennorixAnswer + "WareHouseName", (string)item["warehouseName"]),
                    new XElement(FennorixAnswer + "ArticleNr", number),
                    new XElement(FennorixAnswer + "CurrentStock", (int)(decimal)item["stock"]),
                    new XElement(FennorixAnswer + "QuantityWanted", quantity),
                    new XElement(FennorixAnswer + "QuantityForDelivery", Suppliers.ForDelivery(item, quantity)),
                    new XElement(FennorixAnswer + "SalesPackage", (int?)item["salesPackage"] ?? 1),
                    new XElement(FennorixAnswer + "LeadTime", (int?)item["leadTimeDays"] ?? 0),
                    new XElement(FennorixAnswer + "DeliveryDate", Suppliers.Delivery(item, quantity).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))));
            }
            return new XElement(Fennorix + "stockqueryResponse", new XElement(FennorixAnswer + "StockQuery", articles));
        }

        /// <summary>
        /// The asked order back with each line answered: the quantity deliverable now, the delivery date, the stock and
        /// the warehouse holding the most of the article, and whether the article is known.
        /// </summary>
        private static XElement DeliveryInfo(System.Collections.Generic.List<JsonObject> stock, XElement order)
        {
            foreach (var line in order.Descendants(Dahl + "OrderLine").ToList())
            {
                var number = (string)line.Element(Dahl + "ArticleNumber");
                var quantity = (int)line.Element(Dahl + "OrderQuantity");
                var item = stock.Where(s => (string)s["article"] == number).OrderByDescending(s => (decimal)s["stock"]).FirstOrDefault();
                line.ReplaceNodes(
                    new XElement(Dahl + "ArticleNumber", number),
                    new XElement(Dahl + "OrderQuantity", item == null ? 0 : Suppliers.ForDelivery(item, quantity)),
                    item == null ? line.Element(Dahl + "DeliveryDate") : new XElement(Dahl + "DeliveryDate", XmlConvert.ToString(Suppliers.Delivery(item, quantity), XmlDateTimeSerializationMode.Unspecified)),
                    new XElement(Dahl + "AvailableQuantity", item == null ? 0 : (int)(decimal)item["stock"]),
                    item == null ? null : new XElement(Dahl + "WareHouseId", (string)item["warehouse"]),
                    new XElement(Dahl + "Valid", item != null));
            }
            order.Name = Dahl + "GetDeliveryInfoResult";
            return new XElement(Dahl + "GetDeliveryInfoResponse", order);
        }

        private static Reply Soap(XElement content, int status = 200) =>
            new Reply(status, "text/xml", new XDocument(new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Envelope),
                new XElement(Envelope + "Body", content))).ToString());
    }
}
