/*
 * Plain property bag for one material found in a search: article numbers, description, unit,
 * prices, VAT rate, supplier id, purchasing unit, item group, link and store placement, with no
 * behaviour.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class FindMaterialModel
    {
        public string ArticleNumber { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public double CustomerPrice { get; set; }
        public double VATRate { get; set; }
        public int FK_Supplier { get; set; }
        public double PurchasingUnit { get; set; }
        public string ArticleNumber2 { get; set; }
        public double CostPrice { get; set; }
        public string ItemGroup { get; set; }
        public string URL { get; set; }
        public StorePlacement StorePlacement { get; set; }
    }
}
