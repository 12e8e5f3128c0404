/*
 * Holds a pair of integers, DatabaseID and RecordID, with no mapping attributes.
 */
namespace NorbeVio.Dal.Models
{
    public class ServerDeletes
    {
        public int DatabaseID { get; set; }

        public int RecordID { get; set; }
    }
}
