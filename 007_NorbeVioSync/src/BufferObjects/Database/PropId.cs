using System.Runtime.InteropServices;

namespace NorbeVio.Sync.BufferObjects.Database
{
	/// <summary>
	/// Field Property Id. Field properties Type and ID. Used by SeekPropID
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PropId
	{
		/// <summary>
		/// Type of property to seek for
		/// </summary>
		public short FieldType;
		/// <summary>
		/// ID of field to seek for
		/// </summary>
		public short FieldId;
	}
}
