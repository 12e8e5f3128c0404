/*
 * Result holder with two integer counts, Checklists and Remaning, both 0 until set.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class ChecklistsStatus
    {
        public int Checklists { get; set; }

        public int Remaning { get; set; }
    }
}
