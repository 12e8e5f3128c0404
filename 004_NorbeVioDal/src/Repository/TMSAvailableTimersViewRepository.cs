/*
 * Repository for VTMSAvailableTimers rows using only the inherited generic operations.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class TMSAvailableTimersViewRepository : BaseRepositoryAsync<VTMSAvailableTimers>, ITMSAvailableTimersViewRepository
    {
    }
}
