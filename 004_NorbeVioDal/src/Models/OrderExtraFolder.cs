/*
 * Maps a row tied to FR_Order; SQLite assigns ID_OrderExtraFolder on insert through AutoIncrement.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class OrderExtraFolder
    {
        [PrimaryKey, AutoIncrement]
        public int ID_OrderExtraFolder { get; set; }

        public int FR_Order { get; set; }
    }
}
