/*
 * Reads MaterialSearchPicklistView, adding IdParent, a double Antall, the string IdPlukkvare and
 * an integer CategoryBackofficeID to the shared columns.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchPicklistView")]
    [SkipInit]
    public class VMaterialSearchPicklist : VMaterialSearchBase
    {
        public int IdParent { get; set; }

        public double Antall { get; set; }

        public string IdPlukkvare { get; set; }

        public string VareGruppe { get; set; }

        public int CategoryBackofficeID { get; set; }
    }
}
