/*
 * Carries two integer values, Invoice and FixPrice, taken from the constructor and left publicly
 * settable.
 */
namespace NorbeVio.Content.Invoice
{
    public class InvoiceConfigModel
    {
        public int Invoice { get; set; }
        public int FixPrice { get; set; }
        public InvoiceConfigModel(int invoice, int fixPrice)
        {
            Invoice = invoice;
            FixPrice = fixPrice;
        }
    }
}
