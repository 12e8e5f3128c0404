/*
 * Gathers the inputs for sending one purchase order: order id, office flag, wholesaler connection,
 * send and delivery methods, label marking, carrier message, reference, address, project, linked
 * order and delivery date. There is no logic here, and unassigned properties keep their type
 * defaults.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using Dal.Enums;
    using Enums;

    public class PurchaseOrderSendModel
    {
        public int PurchaseOrderId { get; set; }
        public bool IsSendToOffice { get; set; }
        public WholesalerConnectionModel Wholesaler { get; set; }
        public SendMethodType SendingMethod { get; set; }
        public string LabelMarking { get; set; }
        public DeliveryMethodType DeliveryMethod { get; set; }
        public string MessageToCarrier { get; set; }
        public string Reference { get; set; }
        public DeliveryAddress DeliveryAddress { get; set; }
        public WholesalerProjectModel Project { get; set; }
        public OrderModel Order { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string ProjectEdit { get; set; }
    }
}
