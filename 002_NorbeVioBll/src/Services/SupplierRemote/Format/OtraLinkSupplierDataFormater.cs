/*
 * Formatter that implements neither operation: building order data and loading a delivery note
 * both throw NotSupportedException, whatever the input.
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
    public class OtraLinkSupplierDataFormater : ISupplierDataFormater
    {
        public Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            throw new NotSupportedException();
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            throw new NotSupportedException();
        }
    }
}
