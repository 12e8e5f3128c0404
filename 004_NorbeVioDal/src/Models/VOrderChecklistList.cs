/*
 * Reads OrderChecklistListView rows that pair OrdreNummer with ID_Sluttkontrollreg, with Ferdig as
 * an integer and a display name.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("OrderChecklistListView")]
    [SkipInit]
    public class VOrderChecklistList
    {
        public int OrdreNummer { get; set; }

        public int ID_Sluttkontrollreg { get; set; }

        public int Ferdig { get; set; }

        public string DisplayChecklistName { get; set; }
    }
}
