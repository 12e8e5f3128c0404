/*
 * Opens the add-purchase-order editor in a given mode, with an id that defaults to 0, or shows one
 * purchase order's info.
 */
using System.Threading.Tasks;

namespace NorbeVio.Content.PurchaseOrders.Helper
{
    public interface IPurchaseOrderHelper
    {
        Task OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType purchaseOrderMode, int purchaseOrderId = 0);
        Task ShowPurchaseOrderInfo(int purchaseOrderId);
    }
}
