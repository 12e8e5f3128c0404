/*
 * Plain holder for one material line's article, supplier, quantity, price, VAT and grouping
 * values, with no defaults or checks; MaterialsCreationModel carries a list of these for the
 * materials to create.
 */
namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class MaterialAdditionalInfoItem
    {
        public string ArticleNumber { get; set; }
        public int SupplierId { get; set; }

        public double Quantity { get; set; }
        public string ArticleNumber2 { get; set; }
        public string Unit { get; set; }
        public double Price { get; set; }
        public double CostPrice { get; set; }
        public string Description { get; set; }
        public double VATRate { get; set; }
        public double PurchaseOrderUnit { get; set; }
        public string ItemGroup { get; set; }
        public string URL { get; set; }
    }
}
