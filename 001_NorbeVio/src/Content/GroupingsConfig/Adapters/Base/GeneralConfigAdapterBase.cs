/*
 * Shared helper for the grouping adapters: it converts an edited grouping config back into stored
 * grouping values and keeps only the unlocked entries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.GroupingsConfig.Adapters.Base
{
    internal abstract class GeneralConfigAdapterBase
    {
        protected IReadOnlyCollection<GroupingValue> BuildGroupingValues(GroupingConfigModel src)
        {
            // Locked entries are dropped, so only editable values are written. FixedPrice is
            // formatted with the invariant culture, so 2.5 becomes "2.5" whatever the device
            // culture is.
            return src.ListItemValues
                .Where(v => !v.IsLocked)
                .Select(v => new GroupingValue(
                    v.Value,
                    v.DependOnValue,
                    v.Description,
                    v.FixedPrice.ToString(CultureInfo.InvariantCulture)))
                .ToList();
        }
    }
}
