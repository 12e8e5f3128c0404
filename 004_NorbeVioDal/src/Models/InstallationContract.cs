/*
 * Maps a sqlite-net table row of three integers keyed by ID_InstallationContract; callers supply
 * the key, since no AutoIncrement is declared.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class InstallationContract
    {
        [PrimaryKey]
        public int ID_InstallationContract { get; set; }

        public int FR_Contract { get; set; }

        public int FR_Installation { get; set; }
    }
}
