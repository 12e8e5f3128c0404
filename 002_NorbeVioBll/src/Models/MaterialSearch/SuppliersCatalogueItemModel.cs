/*
 * Search result for supplier price list rows, exposing only the base properties.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class SuppliersCatalogueItemModel : BaseMaterialSearchItemModel
    {
        public SuppliersCatalogueItemModel(VMaterialSearchPriceList entity) : base(entity)
        {
        }
    }
}
