/*
 * Delivery note contract: builds a need list name depending on a department-store flag, fetches
 * notes for a connection id asynchronously, and reports receipt acceptance as a bool.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDeliveryNoteManager
    {
        string GenerateNeedListName(bool isDeparmentStore);

        Task<ICollection<DeliveryNoteRef>> GetDeliveryNotes(int connectionInfoId);

        bool AcceptReceipt(AcceptReceiptModel acceptReceiptModel);
    }
}
