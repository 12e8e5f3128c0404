using System.IO;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync
{
    /// <summary>
    /// This Interface allow us to easilly split Server UI from main logic
    /// </summary>
    public interface ISyncComLayer
    {
        void SendToServer(BinaryWriter bwCommandBody, SyncCommands command);
        void SendToServer(BufferedObjectBase commandBody, SyncCommands command);
        void SendToServer(byte[] commandData, SyncCommands command);
        void Disconnect();
    }
}
