/*
 * Adapts an existing order to the invoice-details screen. It is read-only when the order has a
 * free lock or an edit lock, and this is checked once at construction. Saving writes the values to
 * the order held here and to the manager's stored copy. The stored copy is then persisted and
 * marked as changed.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.Invoice
{
    public class OrderGeneralInvoiceDetailsContext : IInvoiceDetailsContext
    {
        private readonly OrderModel _order;

        public bool IsReadOnly { get; }

        public OrderGeneralInvoiceDetailsContext(OrderModel order, IOrderManager orderManager)
        {
            _order = order;

            IsReadOnly = orderManager.OrderHasFreeLock(_order.Id) || orderManager.OrderHasEditLock(_order.Id);
        }
        
        public InvoiceConfigModel LoadModel()
        {
            return new InvoiceConfigModel(_order.Invoice, _order.FixPrice);
        }

        public void SaveModel(InvoiceConfigModel model, IOrderManager orderManager)
        {
            _order.Invoice = model.Invoice;
            _order.FixPrice = model.FixPrice;

            // The stored model is fetched again because the held _order is a separate object, so
            // both must be updated.
            var orderModel = orderManager.GetOrderModel(_order.Id);
            orderModel.Invoice = model.Invoice;
            orderModel.FixPrice = model.FixPrice;

            orderManager.SaveOrderModel(orderModel);
            orderManager.MarkOrderAsChanged(orderModel.Id);
        }
    }
}
