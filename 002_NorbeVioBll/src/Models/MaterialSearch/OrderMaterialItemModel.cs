/*
 * Order material search result that copies quantity and planned quantity from the row at
 * construction, so editing them here leaves the row unchanged.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class OrderMaterialItemModel :BaseMaterialSearchItemModel
    {
        public double Quantity { get; set; }
        public double PlannedQuantity { get; set; }

        public OrderMaterialItemModel(VMaterialSearchOrder entity) : base(entity)
        {
            PlannedQuantity = entity.PlannedQuantity;
            Quantity = entity.Antall;
        }
    }
}
