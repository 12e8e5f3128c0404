/*
 * Result holder with two integer counts, PurchaseOrders and ToReceive, both 0 until set.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class PurchaseOrderStatus
    {
        public int PurchaseOrders { get; set; }

        public int ToReceive { get; set; }
    }
}
