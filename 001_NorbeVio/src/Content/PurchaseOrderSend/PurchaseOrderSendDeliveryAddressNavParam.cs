/*
 * Carries the wholesaler project, order, optional delivery method, store and address between
 * purchase order send screens as one navigation parameter.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendDeliveryAddressNavParam
    {
        public WholesalerProjectModel WholesalerProject { get; set; }
        public OrderModel Order { get; set; }
        public DeliveryMethodType? DeliveryMethod { get; set; }
        public WholesalerStoreModel WholesalerStore { get; set; }

        public DeliveryAddress Address { get; set; }
    }
}
