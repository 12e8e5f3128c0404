/*
 * Converts between the program's order and delivery note models and a supplier XML format. An
 * outgoing order is first serialized by SupplierHandymanXmlFormater and then reshaped by an XSLT
 * template. Incoming text is sorted by a substring test: a literal DespatchAdvice tag selects the
 * DespatchAdvice classes, and anything else is parsed as an OrderResponse. Both forms are mapped
 * to the same DeliveryNoteModel through parallel overloads of MapToDeliveryNote, GetItems and
 * BuildDeliveryNoteItem, which must be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Helpers.Xml;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    internal class SupplierVssXmlFormater : ISupplierDataFormater
    {
        /// <summary>
        /// The number of trailing characters that GetDespatchAdviceWholesalerId cuts from a message
        /// id.
        /// </summary>
        private const int DateTimeStringLength = 14;

        public async Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var xmlFormatter = new SupplierHandymanXmlFormater();
            var formatOrderData = await xmlFormatter.FormatOrderData(purchaseOrderRequest);

            // The XSLT receives XmlSerializer's output for PurchaseOrderRequest, so the template
            // has to match those element names.
            formatOrderData = await FormatterCommon.ApplyXslt(formatOrderData, "file_template_vvs_xml.xslt");
            return formatOrderData;
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            DespatchAdvice deliveryNote;
            // This is an exact substring test. A root tag written with attributes or a namespace
            // prefix does not match, so such text falls through to the OrderResponse path.
            if (content.Contains("<DespatchAdvice>"))
            {
                deliveryNote = XmlParser.Parse<DespatchAdvice>(content);
                return MapToDeliveryNote(deliveryNote);
            }

            if (content.Contains("<?xml version"))
            {
                // Anything before the first XML declaration is cut off. For example, text
                // beginning with ab<?xml version keeps everything from index 2. Without a
                // declaration, the content is parsed as it stands.
                var idxFirstPreambula = content.IndexOf("<?xml version", 0);
                content = content.Substring(idxFirstPreambula, content.Length - idxFirstPreambula);
            }
            var despatchAdvice = XmlParser.Parse<OrderResponse>(content);
            return MapToDeliveryNote(despatchAdvice);
        }

        private DeliveryNoteModel MapToDeliveryNote(OrderResponse despatchAdvice)
        {
            var adviceHead = despatchAdvice.Response.ResponseHead;
            // OrderNumber and StoreNumber come from the same reference, so at most one of them is
            // non-null. Date records the moment of loading, not a value taken from the message.
            return new DeliveryNoteModel()
            {
                OrderNumber = GetOrderNumber(adviceHead.CustomerOrderReference),
                StoreNumber = GetStoreNumber(adviceHead.CustomerOrderReference),
                Date = DateTime.Now,
                WholesalerId = GetDespatchAdviceWholesalerId(despatchAdvice.MessageInfo.MessageId, isDespatchAvice: true),
                WholesalerReference = adviceHead.OrderNumber,
                Items = GetItems(despatchAdvice.Response.ResponseLine),
            };
        }

        /// <summary>
        /// An empty list gives an empty item list; a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        private List<DeliveryNoteItem> GetItems(List<ResponseLine> responseLine)
        {
            return responseLine.Select(BuildDeliveryNoteItem).ToList();
        }

        private DeliveryNoteItem BuildDeliveryNoteItem(ResponseLine arg)
        {
            // Line number fallback: if CustomerOrderLineNumber is 0, SupplierOrderLineNumber is
            // empty and AdviceLineNumber is 3, the result is 3. Description joins the two texts
            // with a space, so a null TechnicalDescription leaves a trailing space.
            return new DeliveryNoteItem()
            {
                ItemNumber = arg.ArticleNumber,
                Description = arg.Description + " " + arg.TechnicalDescription,
                Amount = arg.Quantity,
                LineNumber = !string.IsNullOrEmpty(arg.CustomerOrderLineNumber) && NumberHelper.GetLong(arg.CustomerOrderLineNumber) != 0 ? arg.CustomerOrderLineNumber :
                            !string.IsNullOrEmpty(arg.SupplierOrderLineNumber) && NumberHelper.GetLong(arg.SupplierOrderLineNumber) != 0 ? arg.SupplierOrderLineNumber :
                            !string.IsNullOrEmpty(arg.AdviceLineNumber) && NumberHelper.GetLong(arg.AdviceLineNumber) != 0 ? arg.AdviceLineNumber :
                            arg.ResponseLineNumber,
                MeasurementUnit = arg.MeasurementUnit
            };
        }

        /// <summary>
        /// Same mapping as the OrderResponse overload, but the head and lines are read from
        /// despatchAdvice.Advice.
        /// </summary>
        private DeliveryNoteModel MapToDeliveryNote(DespatchAdvice despatchAdvice)
        {
            var adviceHead = despatchAdvice.Advice.AdviceHead;
            return new DeliveryNoteModel()
            {
                OrderNumber = GetOrderNumber(adviceHead.CustomerOrderReference),
                StoreNumber = GetStoreNumber(adviceHead.CustomerOrderReference),
                Date = DateTime.Now,
                WholesalerId = GetDespatchAdviceWholesalerId(despatchAdvice.MessageInfo.MessageId, isDespatchAvice: true),
                WholesalerReference = adviceHead.OrderNumber,
                Items = GetItems(despatchAdvice.Advice.AdviceLine),
            };
        }

        private List<DeliveryNoteItem> GetItems(List<AdviceLine> adviceAdviceLine)
        {
            return adviceAdviceLine.Select(BuildDeliveryNoteItem).ToList();
        }

        /// <summary>
        /// Mirrors the ResponseLine overload member for member, so a change to one has to be made
        /// to the other.
        /// </summary>
        private DeliveryNoteItem BuildDeliveryNoteItem(AdviceLine arg)
        {
            return new DeliveryNoteItem()
            {
                ItemNumber = arg.ArticleNumber,
                Description = arg.Description + " " + arg.TechnicalDescription,
                Amount = arg.Quantity,
                LineNumber = !string.IsNullOrEmpty(arg.CustomerOrderLineNumber) && NumberHelper.GetLong(arg.CustomerOrderLineNumber) != 0 ? arg.CustomerOrderLineNumber :
                             !string.IsNullOrEmpty(arg.SupplierOrderLineNumber) && NumberHelper.GetLong(arg.SupplierOrderLineNumber) != 0 ? arg.SupplierOrderLineNumber :
                             !string.IsNullOrEmpty(arg.AdviceLineNumber) && NumberHelper.GetLong(arg.AdviceLineNumber) != 0 ? arg.AdviceLineNumber :
                             arg.ResponseLineNumber,
                MeasurementUnit = arg.MeasurementUnit
            };
        }

        private string GetDespatchAdviceWholesalerId(string messageid, bool isDespatchAvice)
        {
            // Only ids longer than 14 characters are shortened. A 20-character id keeps its first
            // 6 characters; an id of 14 or fewer characters, an empty id or a null id gives null.
            // Both callers pass true for isDespatchAvice.
            if (isDespatchAvice && !string.IsNullOrEmpty(messageid) && messageid.Length > DateTimeStringLength)
            {
                return messageid.Remove(messageid.Length - DateTimeStringLength, DateTimeStringLength);
            }
            return null;
        }

        private string GetOrderNumber(string customerOrderReference)
        {
            // The prefix test is case-sensitive, so o123 gives null, and a reference that is just
            // O gives an empty string. A null reference throws here.
            if (customerOrderReference.StartsWith("O"))
            {
                return customerOrderReference.Remove(0, 1);
            }
            return null;
        }

        private string GetStoreNumber(string customerOrderReference)
        {
            // The H counterpart of GetOrderNumber: H77 gives 77, and an O-prefixed reference gives
            // null.
            if (customerOrderReference.StartsWith("H"))
            {
                return customerOrderReference.Remove(0, 1);
            }
            return null;
        }
    }
}
