/*
 * Wraps a VMaterialSearchPackage row for material search: it hands the row to the shared base
 * model and keeps it readable through Entity.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    public class PackageItem : BaseMaterialSearchItemModel
    {
        public VMaterialSearchPackage Entity { get; }

        public PackageItem(VMaterialSearchPackage entity) : base(entity)
        {
            Entity = entity;
        }
    }
}
