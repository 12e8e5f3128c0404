/*
 * Plain data for one quick list entry: its owning list, cost element, income category and employee
 * ids, quantity, position and an optional note. StartTime and StopTime are nullable, so an entry
 * may carry no time span.
 */
namespace NorbeVio.Bll.Models
{
    using System;

    /// <summary>
    /// Represents the items on quicklist
    /// </summary>
    public class QuickListItemModel
    {
        public int QuickListItemId { get; set; }
        public int FrQuickList { get; set; }
        public int FrCostElement { get; set; }
        public int FrIncomeCategory { get; set; }
        public int FrEmployee { get; set; }
        public double Quantity { get; set; }
        public int Position { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? StopTime { get; set; }
        public string Info { get; set; }
    }
}
