/*
 * Returns a new negative IdBestilling value for SyncMottak.
 */
using System;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SyncMottakRepository : BaseRepositoryAsync<SyncMottak>, ISyncMottakRepository
    {
        public int GetSyncMottakId()
        {
            try
            {
                var syncMottakId = ExecuteScalar<int>($"SELECT min(IdBestilling) FROM SyncMottak");
                // The result is one below the current minimum when that minimum is under -1, so -5
                // gives -6. A minimum of -1 or more gives -2, and so does any exception.
                if (syncMottakId < -1)
                    syncMottakId = syncMottakId - 1;
                else
                    syncMottakId = -2;

                return syncMottakId;
            }
            catch (Exception)
            {
                return -2;
            }
        }
    }
}
