/*
 * Mutable holder for one material line: article numbers, planned and actual quantities, prices
 * with VAT, discount and cost, price-origin enums, grouping labels, and order and installation
 * links. Copy gives a separate instance, so a caller can edit one line without touching the other.
 */
using System;

namespace NorbeVio.Bll.Models
{
    public class MaterialItemModel
    {
        public bool IncludeVAT { get; set; }
        public string ArticleNumber { get; set; }
        public string ArticleNumber2 { get; set; }
        public string Description { get; set; }
        public double PlannedQuantity { get; set; }
        public double ActualQuantity { get; set; }
        public int FR_DeltaStore { get; set; }
        public string Unit { get; set; }
        public bool Completed { get; set; }
        public DateTime Date { get; set; }
        public int FK_Supplier { get; set; }
        public string SerialNumber { get; set; }

        public string Reference { get; set; }
        public double CustomerPrice { get; set; }
        public double CostPrice { get; set; }
        public bool AgreedPrice { get; set; }
        public double Vat { get; set; }
        public double PriceDiscount { get; set; }
        public double BasisPrice { get; set; }
        /// <summary>
        /// The three origin values are independent, so the basis price, the discount and the cost
        /// can each come from a different EPriceOriginMaterial source.
        /// </summary>
        public Dal.Enums.EPriceOriginMaterial BasisPriceOrigin { get; set; }
        public Dal.Enums.EPriceOriginMaterial DiscountOrigin { get; set; }
        public Dal.Enums.EPriceOriginMaterial CostOrigin { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public int MaterialId { get; set; }
        public int OrderId { get; set; }
        public int Wastage { get; set; }
        public int StoreNumber { get; set; }
        public int InstallationId { get; set; }
        public string ItemGroup { get; set; }
        public int Innstalled { get; set; }
        public int InnstalledReplaceID { get; set; }
        public int InnstalledReplacementCause { get; set; }
        public int Locked { get; set; }
        public int FR_RelatedMaterial { get; set; }
        public bool ErpPicked { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field. All members are value types, enums or strings, so
        /// setting a property on the copy never changes the original.
        /// </summary>
        public MaterialItemModel Copy()
        {
            return (MaterialItemModel)this.MemberwiseClone();
        }
    }
}
