/*
 * Data for one hours or cost line on a quote or order: salary code, installation and income
 * category ids, quantity, rate, note, three grouping values, the price figures with their origins,
 * the creation date and status flags.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using Dal.Enums;

    /// <summary>
    /// Representation of KostOTemp model class.
    /// </summary>
    public class QuoteOrderHoursAndCostsModel
    {
        public int Id { get; set; }

        public int QuoteOrderId { get; set; }

        public int SalaryCodeId { get; set; }

        public int InstallationId { get; set; }

        public int IncomeCategoryId { get; set; }

        public double Quantity { get; set; }

        public string Info { get; set; }

        public string Grouping1 { get; set; }

        public string Grouping2 { get; set; }

        public string Grouping3 { get; set; }

        public double Price { get; set; }

        /// <summary>
        /// Price and Cost use separate origin enums, EPriceOriginCostElement and
        /// ECostOriginCostElement.
        /// </summary>
        public EPriceOriginCostElement PriceOrigin { get; set; }

        public double Cost { get; set; }

        public ECostOriginCostElement CostOrigin { get; set; }

        public double PriceBasis { get; set; }

        public double PriceDiscount { get; set; }

        public DateTime CreationDate { get; set; }

        public bool IsAddedToOrder { get; set; }

        public double Rate { get; set; }

        /// <summary>
        /// IsChanged and ArePricesSynced are plain flags; nothing in this class sets or checks
        /// them.
        /// </summary>
        public bool IsChanged { get; set; }

        public bool ArePricesSynced { get; set; }
    }
}
