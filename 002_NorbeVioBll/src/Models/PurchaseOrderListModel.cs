/*
 * Summarises one purchase order for a list view. Status is fixed by the only constructor, and
 * every other property can be set afterwards. A status must therefore be supplied whenever an
 * instance is created.
 */
using System;
using NorbeVio.Bll.Enums;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Models
{
    public class PurchaseOrderListModel
    {
        public PurchaseOrderListModel(PurchaseOrderListStatus status)
        {
            Status = status;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public int IdOrder { get; set; }

        public string OrderNumber { get; set; }

        public string CustomerName { get; set; }

        public int Send { get; set; }

        public int SentMethod { get; set; }

        public int AllReceived { get; set; }

        /// <summary>
        /// This is non-nullable, so a model whose date was never set holds DateTime.MinValue.
        /// </summary>
        public DateTime OrderDate { get; set; }

        public string LevWholesaler { get; set; }

        public string UniqueID { get; set; }

        public PurchaseOrderReceiveType PurchaseOrderReceiveType { get; set; }

        public int TotalNbrOfItems { get; set; }

        public int ReceivedItems { get; set; }

        public int TotalCustomerPrice { get; set; }

        public int TotalCostPrice { get; set; }

        public bool IsSendable { get; set; }
        /// <summary>
        /// Status has no setter, so showing a different status means creating a new instance.
        /// </summary>
        public PurchaseOrderListStatus Status { get; }
    }
}
