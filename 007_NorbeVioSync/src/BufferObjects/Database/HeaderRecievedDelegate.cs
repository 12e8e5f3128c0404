namespace NorbeVio.Sync.BufferObjects.Database
{
	/// <summary>
	/// Implements a delegate used by data and error windows when a header has been recieved.
	/// </summary>
	/// <param name="header">The header contents</param>
	public delegate void HeaderRecievedDelegate(TableHeader header);
}
