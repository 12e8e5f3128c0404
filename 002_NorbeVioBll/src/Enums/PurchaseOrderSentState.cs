/*
 * Sent states for purchase orders, numbered 0 to 3.
 */
namespace NorbeVio.Bll.Enums
{
    public enum PurchaseOrderSentState
    {
        NotSent,
        Sent,
        SentAndFinished,
        SentWithAutoUpdate
    }
}
