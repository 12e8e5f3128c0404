/*
 * Reads OrderLockView with one row for each IdOrdre primary key, holding four separate boolean
 * lock flags.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("OrderLockView")]
    [SkipInit]
    public class VOrderLock
    {
        [PrimaryKey]
        public int IdOrdre { get; set; }

        public bool CustomerSignatureLock { get; set; }

        public bool FreeOrderLock { get; set; }

        public bool EditLock { get; set; }

        public bool CheckListLock { get; set; }
    }
}
