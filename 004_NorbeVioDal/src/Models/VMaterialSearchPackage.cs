/*
 * Reads MaterialSearchPackageView, adding IdParent and a double Antall to the shared material
 * columns of each row.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("MaterialSearchPackageView")]
    [SkipInit]
    public class VMaterialSearchPackage : VMaterialSearchBase
    {
        public int IdParent { get; set; }

        public double Antall { get; set; }

        public string VareGruppe { get; set; }
    }
}
