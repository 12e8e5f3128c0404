// Stands in for the supplier web services SupplierClientFactory (002 Services/SupplierRemote) builds clients for:
// the REST stock query (SupplierQueryRestClient: StockQuery XML posted to VSServerIP + VSKommando with u, p, qn=as);
// a call with a SOAPAction header goes to SupplierStockSoap (the Fennorix and Brødrene Dahl stock queries) or to
// SupplierSoap (the wholesaler web service).
// The data file's "suppliers" section holds the supplier logins (user, password) and the stock of each warehouse
// (warehouse, warehouseName, article, name, stock, salesPackage, leadTimeDays).
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace WebServices
{
    public static class Suppliers
    {
        public static Reply Answer(DataStore store, HttpListenerRequest request, string body)
        {
            if (request.Headers["SOAPAction"] != null)
            {
                return SupplierStockSoap.Serves(request.Headers["SOAPAction"]) ? SupplierStockSoap.Answer(store, body) : SupplierSoap.Answer(store, body);
            }
            var section = store.Section("suppliers");
            var query = request.QueryString;
            if (query["qn"] == "as")
            {
                if (!DataStore.List(section, "users").OfType<JsonObject>().Any(u => (string)u["user"] == query["u"] && (string)u["password"] == query["p"]))
                {
                    return Xml(new XElement("Error", new XElement("ErrorCode", "401"), new XElement("ErrorMessage", "Unknown user or wrong password")));
                }
                return Xml(StockQuery(section, XElement.Parse(body)));
            }
            return new Reply(404, "text/plain", "no such service: " + request.Url.AbsolutePath);
        }

        /// <summary>
        /// Each asked article at the asked warehouse: its stock, what can be delivered now, and the delivery date
        /// (today when the stock covers the quantity, else after the article's lead time).
        /// </summary>
        private static XElement StockQuery(JsonObject section, XElement query)
        {
            var warehouse = (string)query.Element("WareHouseNr");
            var stock = DataStore.List(section, "stock").OfType<JsonObject>().Where(s => (string)s["warehouse"] == warehouse).ToList();
            var articles = new XElement("ArticleList");
            foreach (var asked in query.Element("ArticleList")?.Elements("Article") ?? Enumerable.Empty<XElement>())
            {
                var number = (string)asked.Element("ArticleNr");
                var quantity = (int)asked.Element("Quantity");
                var item = stock.FirstOrDefault(s => (string)s["article"] == number);
                if (item == null)
                {
                    articles.Add(new XElement("Article", new XAttribute("unknownArticleNumber", "yes"),
                        new XElement("WareHouseNr", warehouse), new XElement("ArticleNr", number), new XElement("QuantityWanted", quantity)));
                    continue;
                }
                var onHand = (decimal)item["stock"];
                var leadTime = (int?)item["leadTimeDays"] ?? 0;
                var delivery = Delivery(item, quantity);
                articles.Add(new XElement("Article",
                    new XElement("WareHouseNr", warehouse),
                    new XElement("WareHouseName", (string)item["warehouseName"]),
                    new XElement("ArticleNr", number),
                    new XElement("ArticleName", (string)item["name"]),
                    new XElement("CurrentStock", onHand.ToString(CultureInfo.InvariantCulture)),
                    new XElement("QuantityWanted", quantity),
                    new XElement("QuantityForDelivery", ForDelivery(item, quantity)),
                    new XElement("SalesPackage", (int?)item["salesPackage"] ?? 1),
                    new XElement("LeadTime", leadTime),
                    new XElement("DeliveryDate", delivery.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture))));
            }
            return new XElement("StockQuery", articles);
        }

        /// <summary>What of the quantity the stock row can deliver now.</summary>
        public static int ForDelivery(JsonObject item, int quantity) => (int)Math.Min((decimal)item["stock"], quantity);

        /// <summary>Today when the stock row covers the quantity, else after the article's lead time.</summary>
        public static DateTime Delivery(JsonObject item, int quantity) =>
            (decimal)item["stock"] >= quantity ? DateTime.Today : DateTime.Today.AddDays((int?)item["leadTimeDays"] ?? 0);

        private static Reply Xml(XElement root) => new Reply(200, "text/xml", new XDocument(new XDeclaration("1.0", "utf-8", null), root).ToString());
    }
}
