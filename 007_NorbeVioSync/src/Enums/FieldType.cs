namespace NorbeVio.Sync.Enums
{
	/// <summary>
	/// Datatype of record field.
	/// </summary>
	public enum FieldType
	{
		/// <summary>
		/// Values are fixed wire codes for field data types, not sequential, so each must keep its
		/// number.
		/// </summary>
		FieldTypeCevtI4 = 3,
		FieldTypeCevtFiletime = 64,
		FieldTypeCevtLpwstr = 31,
		FieldTypeCevtBlob = 65,
		FieldTypeCevtBool = 11,
		FieldTypeCevtR8 = 5,
	}
}
