/*
 * Exception raised with the formatted error text when a sync request does not succeed.
 */
using System;

namespace NorbeVio.Sync.Exceptions
{
    public class SyncFailedException : Exception
    {
        #region Constructors

        public SyncFailedException() { }

        public SyncFailedException(string message) : base(message) { }

        public SyncFailedException(string message, Exception inner) : base(message, inner) { }

        #endregion
    }
}
