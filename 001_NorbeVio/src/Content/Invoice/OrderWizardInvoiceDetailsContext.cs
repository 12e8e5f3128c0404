/*
 * Adapts an order that is still being built in a wizard to the invoice-details screen. It is never
 * read-only, and saving only writes to the order object passed in.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.Invoice
{
    public class OrderWizardInvoiceDetailsContext : IInvoiceDetailsContext
    {
         private readonly OrderModel _order;

        public bool IsReadOnly => false;

        public OrderWizardInvoiceDetailsContext(OrderModel order)
        {
            _order = order;
        }
        
        public InvoiceConfigModel LoadModel()
        {
            return new InvoiceConfigModel(_order.Invoice, _order.FixPrice);
        }

        public void SaveModel(InvoiceConfigModel model, IOrderManager orderManager)
        {
            _order.Invoice = model.Invoice;
            _order.FixPrice = model.FixPrice;
        }
    }
}
