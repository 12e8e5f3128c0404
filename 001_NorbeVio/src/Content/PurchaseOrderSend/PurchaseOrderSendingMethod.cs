/*
 * Ways of sending a purchase order: online, by phone or by email.
 */
namespace NorbeVio.Content.PurchaseOrderSend
{
    public enum PurchaseOrderSendingMethod
    {
        Online,
        Phone,
        Email
    }
}
