/*
 * Reads MaterialSearchOrderView, adding parent and material ids, Antall alongside PlannedQuantity,
 * and CategoryBackofficeID as a string.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchOrderView")]
    [SkipInit]
    public class VMaterialSearchOrder : VMaterialSearchBase
    {
        public int IdParent { get; set; }

        public int IdMatr { get; set; }

        public double Antall { get; set; }

        public double PlannedQuantity { get; set; }

        public string VareGruppe { get; set; }

        public string CategoryBackofficeID { get; set; }
    }
}
