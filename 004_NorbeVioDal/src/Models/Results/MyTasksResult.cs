/*
 * Result holder with two integer counts, NotFinished and Overdue, both 0 until set.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class MyTasksResult
    {
        public int NotFinished { get; set; }

        public int Overdue { get; set; }
    }
}
