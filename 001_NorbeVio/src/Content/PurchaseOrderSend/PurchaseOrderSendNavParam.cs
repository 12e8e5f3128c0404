/*
 * Carries the order id and purchase order id into the send screen.
 */
namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendNavParam
    {
        public int OrderId { get; set; }

        public int PurchaseOrderId { get; set; }
    }
}
