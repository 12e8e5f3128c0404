/*
 * Navigation parameter bundling wholesaler connection, order, project, send model and destination
 * for the delivery step; only code in the same assembly can assign the project.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendDeliveryNavParam
    {
        public WholesalerConnectionModel WholesalerConnection { get; set; }
        public OrderModel Order { get; set; }
        public WholesalerProjectModel WholesalerProject { get; internal set; }
        public PurchaseOrderSendModel SendModel { get; set; }
        public PurchaseOrderDestination Destination { get; set; }
    }
}
