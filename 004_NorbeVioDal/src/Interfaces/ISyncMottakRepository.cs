/*
 * Adds to the SyncMottak repository a parameterless query that returns an int id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ISyncMottakRepository : IBaseRepository<SyncMottak>
    {
        int GetSyncMottakId();
    }
}
