/*
 * Flat carrier for one material line on a quote: supplier, article and item identifiers,
 * description, unit, quantity, several price figures, VAT, three grouping values, installation and
 * serial number. Nothing is computed here, so keeping OverallPrice consistent with the customer,
 * cost, basis and discount prices is left to the code that fills it.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Representation of protokollbytemp model class.
    /// </summary>
    public class QuoteMaterialModel
    {
        public int SupplierId { get; set; }

        public int Id { get; set; }

        public int QuoteId { get; set; }

        public string ArticleNumber { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public double OverallPrice { get; set; }

        public bool AgreedPrice { get; set; }

        public double CustomerPrice { get; set; }

        public double CostPrice { get; set; }

        public double Vat { get; set; }

        public double BasisPrice { get; set; }

        public double PriceDiscount { get; set; }

        /// <summary>
        /// The basis price, the cost and the discount each record their own origin with the same
        /// EPriceOriginMaterial enum.
        /// </summary>
        public EPriceOriginMaterial BasisPriceOrigin { get; set; }

        public EPriceOriginMaterial CostOrigin { get; set; }

        public EPriceOriginMaterial DiscountOrigin { get; set; }

        public string Grouping1 { get; set; }

        public string Grouping2 { get; set; }

        public string Grouping3 { get; set; } 

        public int InstallationId { get; set; }

        public string Unit { get; set; }

        public string SerialNumber { get; set; }

        public string ItemNumber2 { get; set; }

        public string ItemGroup { get; set; }
    }
}
