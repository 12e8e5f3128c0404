/*
 * Purchase order list states, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum PurchaseOrderListStatus
    {
        NotSent,
        Receipts,
        Completed
    }
}
