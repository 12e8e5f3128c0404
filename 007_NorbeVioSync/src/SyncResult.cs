using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Sync
{
    /*
     * Class used as the Sync result
     */

    public class SyncResult
    {
        #region Properties

        //Synchronization Statuscode
        private SyncResultEnum _syncResultCode;

        //Returndata from the synchronization as plain text
        private string _resultText;

        //The errortext from synchronization if it has occured.
        private string _errorText;

        #endregion

        #region Constructors


        /// <summary>
        /// The result code can be changed later through SetSyncResultCode, so it is not fixed at
        /// construction.
        /// </summary>
        public SyncResult(SyncResultEnum syncResultCode, string resultText = "", string errorText = "")
        {
            _syncResultCode = syncResultCode;
            _resultText = resultText;
            _errorText = errorText;
        }

        #endregion

        #region PublicMethods
        /// <summary>
        /// Returns the synchcronized text
        /// </summary>
        /// <returns>Synchronized text </returns>
        public string ResultText
        {
            get { return _resultText; }
            set { _resultText = value; }
        }



        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }

        public SyncResultEnum GetSyncResultCode()
        {
            return _syncResultCode;
        }


        public void SetSyncResultCode(SyncResultEnum code)
        {
            _syncResultCode = code;
        }
        /// <summary>
        /// Returns error text if synchronizing failed
        /// </summary>
        /// <returns>Returns error text, empty string if no errors has occured.</returns>
        public string GetFormattedErrorText()
        {
            // Only these four codes map to a localized message; any other code, including success,
            // yields an empty string.
            switch (_syncResultCode)
            {
                case SyncResultEnum.ConnectionFailed: return SharedStrings.Sync_ConnectionFailed;
                case SyncResultEnum.ServerError: return SharedStrings.Sync_ServerError;
                case SyncResultEnum.OldSyncServer: return SharedStrings.Sync_TooOldSyncServer;
                case SyncResultEnum.UserInterrupted: return SharedStrings.Sync_InterruptedByUser;
            }

            return string.Empty;
        }

        #endregion
    }
}
