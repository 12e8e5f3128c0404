/*
 * Reuses every VChecklistType column but reads them from ChecklistTypeWithInactiveFlagView.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("ChecklistTypeWithInactiveFlagView")]
    public class VChecklistTypeWithInactiveFlag : VChecklistType
    {
    }
}
