/*
 * Exception type offering only a parameterless constructor.
 */
using System;

namespace NorbeVio.Sync
{
    public class SyncOldSyncServerException : Exception
    {
        #region Constructors

        public SyncOldSyncServerException() : base() { }

        #endregion
    }
}
