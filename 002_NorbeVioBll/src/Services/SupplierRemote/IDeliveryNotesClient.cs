/*
 * Asynchronously lists delivery note references, fetches one delivery note by name, and deletes
 * one by name and supplier connection id.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public interface IDeliveryNotesClient
    {
        Task<ICollection<DeliveryNoteRef>> GetDeliveryNotesAsync();
        Task<DeliveryNoteModel> GetDeliveryNote(string name);
        Task DeleteDeliveryNote(string name, int supplierConnectionId);
    }
}
