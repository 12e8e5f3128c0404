using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    /// <summary>
    /// Exposes the base async repository for SyncBestilling and adds no members.
    /// </summary>
    public class SyncBestillingRepository : BaseRepositoryAsync<SyncBestilling>, ISyncBestillingRepository
    {
    }
}
