/*
 * Reuses the VMaterialList columns, read from MaterialInstalledListView.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialInstalledListView")]
    [DevTools.SkipInit]
    public class VInstalledMaterialList : VMaterialList
    {
    }
}
