/*
 * Maps a row pairing FR_Order with FR_Installation under a caller-supplied key, with a Deleted
 * flag stored in its own column.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class OrderInstallation
    {
        [PrimaryKey]
        public int ID_OrderInstallation { get; set; }

        public int FR_Order { get; set; }

        public int FR_Installation { get; set; }

        public bool Deleted { get; set; }
    }
}
