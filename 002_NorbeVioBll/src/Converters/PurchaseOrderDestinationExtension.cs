/*
 * Maps an id to a purchase order destination: the shared department store id, then the OwnStoreId
 * field, and otherwise an order.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Converters
{
    public static class PurchaseOrderDestinationExtension
    {
        private static readonly int OwnStoreId;

        public static PurchaseOrderDestination ToDestination(this int orderId)
        {
            if (orderId == SharedConstants.DepartmentStoreId)
            {
                return PurchaseOrderDestination.PurchasedToDepartmentStore;
            }
            else if (orderId == OwnStoreId)
            {
                return PurchaseOrderDestination.PurchasedToOwnStore;
            }

            return PurchaseOrderDestination.PurchasedToOrder;
        }
    }
}
