/*
 * A department store list item whose constructor accepts only department store models and a
 * department store parent.
 */
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.DepartmentStore
{
    public class DepartmentStoreItemViewModel : BaseMaterialSearchItemViewModel
    {
        public DepartmentStoreItemViewModel(DepartmentStoreItemModel model, DepartmentStoreViewModel parent)
            : base(model, parent)
        {
        }
    }
}
