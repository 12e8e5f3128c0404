using System.Collections.Generic;
using NorbeVio.Sync.BufferObjects;

namespace NorbeVio.Sync
{
    /// <summary>
    /// This Interface allow us to easilly split Server UI from main logic
    /// </summary>
    public interface ISyncClientController
    {
        void NotificationMessage(string s);
        void ResetSentRecieveStatistics();
        void IncrementBytesSent(int bytesSentCount);
        void IncrementBytesReceived(int bytesReceivedCount);
        void OnSyncFinished(bool success, string message);
        /// <summary>
        /// Lets the user choose from the given users; the company flag changes how the choice is
        /// offered.
        /// </summary>
        HandymanUser DisplayPickUserDialog(List<string> users, bool company);
        bool DisplayMultipleDevicesReport();
        /// <summary>
        /// waitForResult decides whether the call blocks until the user answers.
        /// </summary>
        int DisplayMessageBox(string message, string additionalInfoText, bool waitForResult);
    }
}
