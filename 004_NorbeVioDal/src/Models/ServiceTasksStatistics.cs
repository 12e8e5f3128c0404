/*
 * Maps service task counts keyed by ID_Installation, so each installation id holds at most one row
 * of counts.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class ServiceTasksStatistics
    {
        [PrimaryKey]
        public int ID_Installation { get; set; }

        public int ServiceTasksCount { get; set; }

        public int ServiceTasksFinishedCount { get; set; }

        public int ServiceTasksUnfinishedCount { get; set; }

        public int ServiceTasksDiscrepanciesCount { get; set; }
    }
}
