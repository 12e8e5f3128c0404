/*
 * Reads summary rows from PurchaseOrderShoppingCartView, each with an IdBestilling, three integer
 * item counts and two double price totals; no primary key is declared.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("PurchaseOrderShoppingCartView")]
    [SkipInit]
    public class PurchaseOrderShoppingCart
    {
        public int IdBestilling { get; set; }

        public int PurchaseOrderItems { get; set; }

        public int CostPriceItems { get; set; }

        public int NoPriceItems { get; set; }

        public double TotalPrice { get; set; }

        public double TotalCostPrice { get; set; }
    }
}
