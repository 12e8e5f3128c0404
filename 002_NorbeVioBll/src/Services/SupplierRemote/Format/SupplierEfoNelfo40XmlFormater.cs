/*
 * Reads delivery notes from EfoNelfo40 XML and writes orders through the efonelfo40_xml
 * stylesheet. LoadDeliveryNote deserializes an Envelope with XmlParser and maps its
 * OrdreBekreftelse header (Hode) and lines (Linje) into a DeliveryNoteModel. The
 * packageReceivePurchased flag, fixed per instance, decides whether line amounts take the ordered
 * or the delivered quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Core.Logging;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    public class SupplierEfoNelfo40XmlFormater : ISupplierDataFormater
    {
        private readonly bool _packageReceivePurchased;

        public SupplierEfoNelfo40XmlFormater(bool packageReceivePurchased)
        {
            _packageReceivePurchased = packageReceivePurchased;
        }

        public async Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var c = new SupplierHandymanXmlFormater();
            string templateXml = await c.FormatOrderData(purchaseOrderRequest);

            return await FormatterCommon.ApplyXslt(templateXml, "file_template_efonelfo40_xml.xslt");
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            var xmlModel = XmlParser.Parse<Envelope>(content);
            return MapToDeliveryNote(xmlModel);
        }

        private DeliveryNoteModel MapToDeliveryNote(Envelope xmlModel)
        {
            // Every header lookup is null-conditional, so a missing header leaves the model fields
            // null or empty and FromPDA false.
            Hode hode = xmlModel.Melding?.OrdreBekreftelse?.Hode;
            var model = new DeliveryNoteModel
            {
                FromPDA = hode?.Opprinnelse == "3",
                WholesalerId = hode?.Selger?.ID,
                WholesalerReference = hode?.Bestillingsnummer,
                SellerOrderNumber = hode?.SelgersOrdrenummer,
                OrderNumber = GetOrderNumber(hode?.Referanser?.KjopersOrdrenummer, hode?.Referanser?.Kjopersreferanse),
                StoreNumber = GetStoreNumber(hode?.Referanser?.Kjopersreferanse, hode?.Kjoperslager),
                Date = DateTime.Now
            };

            // A missing line list reaches Select as null, which throws ArgumentNullException.
            // PurchaseOrderFtpClient reports that as a data error.
            model.Items = GetItems(xmlModel.Melding?.OrdreBekreftelse?.Linjer?.Linje, model.OrderNumber, hode?.Opprinnelse);
            return model;
        }

        private List<DeliveryNoteItem> GetItems(List<Linje> linjerLinje, string orderNumber, string opprinelse)
        {
            return linjerLinje.Select(linje => BuildDeliveryNoteItem(linje, orderNumber, opprinelse)).ToList();
        }

        private DeliveryNoteItem BuildDeliveryNoteItem(Linje linje, string orderNumber, string opprinelse)
        {
            // Lines whose item number starts with lowercase sn are serial-number lines: they get
            // an empty ItemNumber and always take the ordered quantity.
            bool isSerialNumber = linje.Varenummer.StartsWith("sn", StringComparison.Ordinal);
            return new DeliveryNoteItem
            {
                ItemNumber = isSerialNumber ? String.Empty : linje.Varenummer,
                Description = linje.Varebetegnelse + linje.Varebetegnelse2,
                MeasurementUnit = linje.Prisenhet,
                Vat = -1,
                OrderUnit = 1,
                LineNumber = linje.BestillingsLinjenummer.CoalesceEmpty(linje.Linjenummer),
                Amount = GetAmount(linje, orderNumber, opprinelse, isSerialNumber)
            };
        }

        private double GetAmount(Linje linje, string orderNumber, string opprinelse, bool isSerialNumber)
        {
            // && binds tighter than ||, so the ordered quantity is used when the flag is set and
            // an order number exists, or for a serial line; otherwise the delivered quantity is
            // used. Example: flag true, order number "" and not serial gives AntallLeveres. A K
            // origin negates the result.
            double amount = _packageReceivePurchased && !String.IsNullOrEmpty(orderNumber) || isSerialNumber ? linje.AntallBestilt : linje.AntallLeveres;
            if (opprinelse == "K")
            {
                return -amount;
            }
            return amount;
        }

        /// <summary>
        /// A non-empty buyer reference wins. Only an H reference yields a store, with one H removed
        /// ("H12" gives "12"). Any other reference yields "" without looking at kjoperslager, which
        /// is used only when the reference is empty.
        /// </summary>
        private string GetStoreNumber(string kjopersreferanse, string kjoperslager)
        {
            string result = "";
            if (!String.IsNullOrEmpty(kjopersreferanse))
            {
                result = kjopersreferanse.StartsWith("H") ? kjopersreferanse.Remove(0,1) : "";
            }
            else if (!String.IsNullOrEmpty(kjoperslager))
            {
                result = kjoperslager.StartsWith("H") ? kjoperslager.Remove(0, 1) : kjoperslager;
            }

            return result;
        }

        /// <summary>
        /// The same reference can carry an order number instead: "O55" gives order "55" here and,
        /// since it does not start with H, an empty store number. A present kjopersOrdrenummer wins
        /// and keeps its text if it has no leading O.
        /// </summary>
        private string GetOrderNumber(string kjopersOrdrenummer, string kjopersreferanse)
        {
            string result = "";

            if (!String.IsNullOrEmpty(kjopersOrdrenummer))
            {
                result = kjopersOrdrenummer.StartsWith("O") ? kjopersOrdrenummer.Remove(0, 1) : kjopersOrdrenummer;
            }
            else if (!String.IsNullOrEmpty(kjopersreferanse))
            {
                result = kjopersreferanse.StartsWith("O") ? kjopersreferanse.Remove(0, 1) : "";
            }

            return result;
        }
    }
}
