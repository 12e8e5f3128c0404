/*
 * Material search result built from department store rows, adding nothing to the base wrapper.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class DepartmentStoreItemModel :BaseMaterialSearchItemModel
    {
        public DepartmentStoreItemModel(VMaterialSearchDepartmentStore entity) : base(entity)
        {
        }
    }
}
