// Stands in for the supplier's SOAP web service (WholeSalerServiceSoap, 002 HandymanXmlWS) that PurchaseOrderSoapClient
// calls at "http://" + VSServerIP + VSKommando (SOAP 1.1, the SOAPAction header naming the operation): SendOrder keeps
// the order in the data file's "suppliers" section under "orders"; GetDeliveryNotes, GetDeliveryNote and
// DeleteDeliveryNote list, give and remove the "deliveryNotes" of the caller's customer number (each note: name,
// customer, date, order, store, supplier, reference, lines of article, name, quantity, unit, vat, salesPackage, line).
// The caller's VSBrukerID and VSPassord must be one of the supplier logins ("users").
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace WebServices
{
    public static class SupplierSoap
    {
        private static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = "http://www.zenvotor.com/WholesalerService";
        private static readonly XNamespace Types = "http://www.wholesaler.example/WholesalerService";

        public static Reply Answer(DataStore store, string body)
        {
            var section = store.Section("suppliers");
            var call = XDocument.Parse(body).Root.Element(Envelope + "Body").Elements().First();
            var operation = call.Name.LocalName;
            var login = Child(call, "grossistftp");
            if (!DataStore.List(section, "users").OfType<JsonObject>().Any(u => (string)u["user"] == Text(login, "VSBrukerID") && (string)u["password"] == Text(login, "VSPassord")))
            {
                return Fault("Unknown user or wrong password");
            }
            var customer = Text(login, "KundeNr");
            var notes = DataStore.List(section, "deliveryNotes");
            var note = notes.OfType<JsonObject>().FirstOrDefault(n => (string)n["customer"] == customer && (string)n["name"] == Text(call, "deliverynoteid"));
            switch (operation)
            {
                case "SendOrder":
                    DataStore.List(section, "orders").Add(Order(customer, Child(call, "order")));
                    return Result(operation, null, true);
                case "GetDeliveryNotes":
                    return Result(operation, new XElement(Service + "GetDeliveryNotesResult",
                        notes.OfType<JsonObject>().Where(n => (string)n["customer"] == customer).Select(n => new XElement(Service + "string", (string)n["name"]))));
                case "GetDeliveryNote":
                    return note == null ? Fault("No delivery note " + Text(call, "deliverynoteid")) : Result(operation, DeliveryNote(note));
                case "DeleteDeliveryNote":
                    notes.Remove(note);
                    return Result(operation, null, note != null);
                default:
                    return Fault("Operation " + operation + " is not served here");
            }
        }

        private static JsonObject Order(string customer, XElement order)
        {
            var lines = new JsonArray();
            foreach (var line in Child(order, "Varer")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                lines.Add(new JsonObject
                {
                    ["article"] = Text(line, "VareNummer"),
                    ["name"] = Text(line, "Beskrivelse"),
                    ["quantity"] = double.Parse(Text(line, "Antall") ?? "0", CultureInfo.InvariantCulture),
                    ["unit"] = Text(line, "Enhet")
                });
            }
            return new JsonObject
            {
                ["customer"] = customer,
                ["name"] = Text(order, "Navn"),
                ["uniqueId"] = Text(order, "UnikID"),
                ["order"] = Text(order, "IdOrdre"),
                ["warehouse"] = Text(Child(order, "GrossistLager"), "IdFraGrossist"),
                ["deliveryAddress"] = Text(order, "LevAdr1"),
                ["received"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["lines"] = lines
            };
        }

        private static XElement DeliveryNote(JsonObject note)
        {
            return new XElement(Service + "GetDeliveryNoteResult",
                new XElement(Types + "Dato", (string)note["date"]),
                new XElement(Types + "OrdreNr", (string)note["order"]),
                new XElement(Types + "LagerNr", (string)note["store"]),
                new XElement(Types + "GrossistID", (string)note["supplier"]),
                new XElement(Types + "GrossistReferanse", (string)note["reference"]),
                new XElement(Types + "MottakList", DataStore.List(note, "lines").OfType<JsonObject>().Select(line => new XElement(Types + "Mottak",
                    new XElement(Types + "VareNummer", (string)line["article"]),
                    new XElement(Types + "Beskrivelse", (string)line["name"]),
                    new XElement(Types + "Enhet", (string)line["unit"]),
                    new XElement(Types + "MVASats", (double?)line["vat"] ?? 25),
                    new XElement(Types + "Antall", (double)line["quantity"]),
                    new XElement(Types + "BestillingsEnhet", (double?)line["salesPackage"] ?? 1),
                    new XElement(Types + "LinjeNummer", (int)line["line"])))));
        }

        private static XElement Child(XElement parent, string name) => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        private static string Text(XElement parent, string name) => Child(parent, name)?.Value;

        private static Reply Result(string operation, XElement result, bool changed = false) =>
            Soap(new XElement(Service + (operation + "Response"), result), changed);

        private static Reply Fault(string message) =>
            Soap(new XElement(Envelope + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", message)), false, 500);

        private static Reply Soap(XElement content, bool changed, int status = 200) =>
            new Reply(status, "text/xml", new XDocument(new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Envelope),
                new XElement(Envelope + "Body", content))).ToString(), changed);
    }
}
