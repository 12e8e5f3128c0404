using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    public interface ISyncLagerStatusRepository : IBaseRepositoryAsync<SyncLagerStatus>, IBaseRepository<SyncLagerStatus>
    {
        /// <summary>
        /// ClearAllData empties the staging table.
        /// </summary>
        void ClearAllData();

        /// <summary>
        /// Transfers new item data into real database
        /// </summary>
        void TransferData();
    }
}
