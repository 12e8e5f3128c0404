/*
 * Holds one row of a purchase order item list as settable properties with no logic. Amount is kept
 * as text, while Antall and StockLevel are numeric.
 */
using NorbeVio.Bll.Converters;

namespace NorbeVio.Bll.Models
{
    public class PurchaseOrderItemsListItemModel
    {
        public int Id { get; set; }

        public string ItemNumber { get; set; }

        public string Description { get; set; }

        public string StoreName { get; set; }

        public string Amount { get; set; }

        public int Lagersted { get; set; }

        public int StockLevel { get; set; }

        public double Antall { get; set; }

        public int IdSupplier { get; set; }
    }
}
