/*
 * Internal contract that formats a purchase order request into text and parses delivery note text
 * into a model.
 */
using NorbeVio.Bll.Models;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    internal interface ISupplierDataFormater
    {
        Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest);
        DeliveryNoteModel LoadDeliveryNote(string content);
    }
}
