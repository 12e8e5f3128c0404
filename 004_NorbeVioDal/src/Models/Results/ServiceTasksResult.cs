/*
 * Result holder with three integer counts: Tasks, Remaining and Discrepancies.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class ServiceTasksResult
    {
        public int Tasks { get; set; }

        public int Remaining { get; set; }

        public int Discrepancies { get; set; }
    }
}
