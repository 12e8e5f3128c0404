/*
 * Asynchronously checks supplier status, taking a request parameter named stockQuery.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public interface ISupplierCheckStatusClient
    {
        Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery);
    }
}
