/*
 * Produces order text in two steps. SupplierHandymanXmlFormater builds the intermediate order XML,
 * and FormatterCommon.ApplyXslt transforms it with the embedded file_template_efonelfo11.xslt
 * stylesheet. Loading a delivery note throws NotSupportedException.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Logging;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    class SupplierEfoNelfo11Formater : ISupplierDataFormater
    {
        public async Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var c = new SupplierHandymanXmlFormater();
            string templateXml = await c.FormatOrderData(purchaseOrderRequest);

            return await FormatterCommon.ApplyXslt(templateXml, "file_template_efonelfo11.xslt");
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            throw new NotSupportedException();
        }
    }
}
