namespace NorbeVio.Sync.Enums
{
	/// <summary>
	/// Available ActiveSync commands. Because of limited ActiveSync Communication
	/// Layer these commands must be fitted into the
	/// available command slots for stability.
	/// </summary>
	public enum SyncCommands
	{
		/// <summary>
		/// Values are the command slots both ends agree on; gaps are deliberate and numbers must
		/// not be reused or shifted.
		/// </summary>
		SendInitialData = -1,
		CeNothing = 0,
		CeInitialMessage = 1,
		CeSetClientTime = 6,
		CeGetDirectoryContent = 7,
		CeCreateFile = 8,
		CeSendFile = 9,
		CeDeleteFile = 10,
		CeRemoveDirectory = 14,
		CeDbGetDatabase = 15,
		CeDbPutDatabase = 16,
		CeDeleteDatabase = 19,
		HandymanCeGetOrdreDatabases = 20,
		HandymanCePutOrdreDatabases = 21,
		HandymanCeOrdreDatabasesReceived = 22,
		HandymanCeGetClient = 23,
		CeIsEverythingOk = 24,
		CeMessageBox = 26,
		CeFinalMessage = 27,
	}
}
