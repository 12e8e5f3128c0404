/*
 * Asynchronously sends the order info type nested in PurchaseOrderRequest, with no result.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public interface IPurchaseOrderClient
    {
        Task SendOrder(PurchaseOrderRequest.OrderInfo orderInfo);
    }
}
