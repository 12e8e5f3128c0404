/*
 * Signature for a handler that takes a communication layer, a sync command and that command's raw
 * byte data.
 */
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync
{
	public delegate void SyncCommunicationCommand(ISyncComLayer comLayer, SyncCommands command, byte[] commandData);
}
