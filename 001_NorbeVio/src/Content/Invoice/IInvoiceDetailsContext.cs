/*
 * Loads the invoice config model, saves it through a supplied IOrderManager, and reports read-only
 * state.
 */
namespace NorbeVio.Content.Invoice
{
    public interface IInvoiceDetailsContext
    {
        InvoiceConfigModel LoadModel();
        void SaveModel(InvoiceConfigModel model, Bll.Interfaces.IOrderManager orderManager);
        bool IsReadOnly { get; }
    }
}
