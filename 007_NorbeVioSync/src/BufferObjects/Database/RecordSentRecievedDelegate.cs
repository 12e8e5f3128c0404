namespace NorbeVio.Sync.BufferObjects.Database
{
	/// <summary>
	/// Implements a delegate used by data and error windows when a record has been recieved.
	/// </summary>
	/// <param name="header">The header</param>
	/// <param name="recordIdx">Record index</param>
	/// <param name="record">Record</param>
	public delegate void RecordSentRecievedDelegate(TableHeader header, int recordIdx, TableRecord record);
}
