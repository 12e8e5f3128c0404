/*
 * Holds a VMaterialSearchPackagePicker row that is fixed at construction and exposed unchanged
 * through the read-only Entity property.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    public class PackagePickerItem
    {
        public VMaterialSearchPackagePicker Entity { get; }

        public PackagePickerItem(VMaterialSearchPackagePicker entity)
        {
            Entity = entity;
        }
    }
}
