/*
 * Extends sqlite-net's column info with the declared type read from the result column named type.
 */
using SQLite;

namespace NorbeVio.Dal.Core
{
    public class ColumnInfoEx : SQLiteConnection.ColumnInfo
    {
        [Column("type")]
        public string Type { get; set; }
    }
}
