/*
 * Carries the purchase order that PurchaseOrderReportManager wraps and serializes.
 */
using NorbeVio.Bll.Services.SupplierRemote;

namespace NorbeVio.Bll.Managers.Reports.PurchaseOrderReport
{
    public class PurchaseOrderReportParameters
    {
        public PurchaseOrderRequest.OrderInfo PurchaseOrder { get; set; }
    }
}
