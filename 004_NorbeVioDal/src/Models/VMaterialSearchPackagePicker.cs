/*
 * Reads MaterialSearchPackagePickerView as plain id, name, back-office id and ShowInPricelist
 * rows; unlike the search views, it does not extend VMaterialSearchBase.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchPackagePickerView")]
    [SkipInit]
    public class VMaterialSearchPackagePicker
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool ShowInPricelist { get; set; }

        public string BackofficeId { get; set; }
    }
}
