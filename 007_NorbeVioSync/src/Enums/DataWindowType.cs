namespace NorbeVio.Sync.Enums
{
	/// <summary>
	/// The Window type. Typically defines the type of data accepted by the window.
	/// </summary>
	public enum DataWindowType
	{
		/// <summary>
		/// Cevt (table).
		/// </summary>
		eDWData = 0x0,
		/// <summary>
		/// unused
		/// </summary>
		DWError = 0x1,
		/// <summary>
		/// Ping call.
		/// </summary>
		eDWPing = 0x2,
	}
}
