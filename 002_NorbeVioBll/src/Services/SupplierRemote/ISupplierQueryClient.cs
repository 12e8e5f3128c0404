/*
 * Declares the same single CheckSupplierStatus signature as ISupplierCheckStatusClient, as a
 * separate interface.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public interface ISupplierQueryClient
    {
        Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery);
    }
}
