using System;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// A stock item in the user's own store, with its wholesaler, stock limits, prices and the
    /// fields used while bulk counting.
    /// </summary>
    public class OwnStoreItem
    {
        public int Id { get; set; }

        public string ItemNumber { get; set; }

        public int WholesalerId { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }

        public double Amount { get; set; }

        public bool IsStockControlled { get; set; }

        public double OrderUnit { get; set; }

        public string ItemNumber2 { get; set; }

        public DateTime? LastUsedDate { get; set; }

        /// <summary>
        /// These limits are whole numbers while Amount is a double, so comparisons against them mix
        /// int and double.
        /// </summary>
        public int MaximumAmount { get; set; }

        public int MinimumAmount { get; set; }

        public string Wholesaler { get; set; }

        public string WholesalerName { get; set; }

        /// <summary>
        /// indicator for bulk operations if the item should be taken into account or not
        /// </summary>
        public bool IsCounted { get; set; }

        /// <summary>
        /// bulk operation quantity for editing
        /// </summary>
        public double CountQuantity { get; set; }

        /// <summary>
        /// number in the item number if available
        /// </summary>
        public bool IsItemNumberSorted { get; set; }

        /// <summary>
        /// Selling price
        /// </summary>
        public double Price { get; set; }
        
        /// <summary>
        /// Cost price
        /// </summary>
        public double CostPrice { get; set; }
        
        /// <summary>
        /// VAT %
        /// </summary>
        public double Vat { get; set; }
        
        /// <summary>
        /// Link to manual
        /// </summary>
        public string Url { get; set; }
        
        public string ItemGroup { get; set; }
    }
}
