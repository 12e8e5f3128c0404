/*
 * Matches SQLite's built-in schema table, exposing each schema object's name and type.
 */
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class sqlite_master
    {
        public string name { get; set; }

        public string type { get; set; }
    }
}
