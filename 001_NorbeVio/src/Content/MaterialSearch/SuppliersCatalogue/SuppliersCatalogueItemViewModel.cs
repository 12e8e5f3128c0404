/*
 * Adapts one supplier catalogue entry for the material search list and adds nothing to the base
 * item view model.
 */
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.SuppliersCatalogue
{
    public class SuppliersCatalogueItemViewModel : BaseMaterialSearchItemViewModel
    {
        public SuppliersCatalogueItemViewModel(SuppliersCatalogueItemModel model, IMaterialSearchContentViewModelBase parent)
            : base(model, parent)
        {
        }
    }
}
