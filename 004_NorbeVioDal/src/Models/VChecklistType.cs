/*
 * Reads checklist types from ChecklistTypeView keyed by ID_SluttkontrollType, and serves as the
 * base class of VChecklistTypeWithInactiveFlag.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("ChecklistTypeView")]
    [SkipInit]
    public class VChecklistType
    {
        [PrimaryKey]
        public int ID_SluttkontrollType { get; set; }

        public string Navn { get; set; }

        public string Beskrivelse { get; set; }

        public string Kategori { get; set; }
    }
}
