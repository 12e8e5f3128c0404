/*
 * Lists the outcomes a sync run can report: one success value and several kinds of failure.
 */
namespace NorbeVio.Sync
{
	public enum SyncResultEnum
	{
		Success,
		UserInterrupted,
		ConnectionFailed,
		ServerError,
		LocalError,
		OldSyncServer,
		/// <summary>
		/// Alias sharing Success's value, so the two names compare equal.
		/// </summary>
		ResultIsOk = Success
	}
}
