/*
 * Mutable record of one row change: table, row id, change kind and time. Initialize lets one
 * instance be overwritten in place, and Clone takes a separate copy.
 */
using System;

namespace NorbeVio.Core.Messaging
{
	public class DatabaseChange
	{
		public string Table { get; set; }
		public int RowId { get; set; }
		public DatabaseChangeType ChangeType { get; set; }
		public DateTime TimeStamp { get; set; }

		public DatabaseChange(string table, int rowId, int changeType, DateTime timeStamp)
		{
			Initialize(table, rowId, changeType, timeStamp);
		}

		public void Initialize(string table, int rowId, int changeType, DateTime timeStamp)
		{
			Table = table ?? throw new ArgumentNullException(nameof(table));
			RowId = rowId;
			// The integer is cast without range checks, so unknown codes become unnamed enum
			// values.
			ChangeType = (DatabaseChangeType) changeType;
			TimeStamp = timeStamp;
		}

		public DatabaseChange Clone()
		{
			return new DatabaseChange(Table, RowId, (int) ChangeType, TimeStamp);
		}
	}
}
