/*
 * Collects row changes for one table from the static change event, merging repeats of the same row
 * and change kind, and lets callers drain them whole or by kind. A single lock shared by all
 * instances guards the list, and Dispose detaches from the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Core.Messaging
{
	public sealed class TableChangeCollector : IDisposable
	{
		#region Members

		static volatile object _syncRoot = new object();
		public string TableName { get; }
		List<DatabaseChange> _changes;

		#endregion


		internal TableChangeCollector(string tableName)
		{
			TableName = tableName ?? throw new ArgumentNullException(nameof(tableName));
			_changes = new List<DatabaseChange>();
			DatabaseChangesListener.OnDatabaseChangedEvent0 += OnDatabaseChanged;
		}

		void OnDatabaseChanged(DatabaseChange change)
		{
			if (!string.Equals(change.Table, TableName, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			lock (_syncRoot)
			{
				// Changes are merged by row and kind: inserting row 5 and then updating it twice
				// leaves two entries, Insert 5 and Update 5, with the second update only
				// refreshing the time.
				DatabaseChange old = _changes.FirstOrDefault(m => m.ChangeType == change.ChangeType &&
				                                                  m.RowId == change.RowId);
				if (old == null)
				{
					//Clone it since change is singleton
					_changes.Add(change.Clone());
				}
				else
				{
					old.Initialize(change.Table, change.RowId, (int) change.ChangeType, change.TimeStamp);
				}
			}
		}

		public List<DatabaseChange> GetChanges()
		{
			lock (_syncRoot)
			{
				// The list is swapped for an empty one, so each change is returned once and the
				// caller owns the result.
				List<DatabaseChange> result = _changes;
				_changes = new List<DatabaseChange>();
				return result;
			}
		}

		public List<int> GetCreatedIds() => GetChangedIds(DatabaseChangeType.Insert);
		public List<int> GetUpdatedIds() => GetChangedIds(DatabaseChangeType.Update);
		public List<int> GetDeletedIds() => GetChangedIds(DatabaseChangeType.Delete);

		public Dictionary<DatabaseChangeType, List<int>> GetAffectedIds()
		{
			var result = new Dictionary<DatabaseChangeType, List<int>>
			{
				{DatabaseChangeType.Insert, GetCreatedIds()},
				{DatabaseChangeType.Update, GetUpdatedIds()},
				{DatabaseChangeType.Delete, GetDeletedIds()},
			};

			return result;
		}

		public List<int> GetChangedIds(DatabaseChangeType changeType)
		{
			lock (_syncRoot)
			{
				List<int> result = _changes.Where(m => m.ChangeType == changeType).Select(m => m.RowId).ToList();

				// Only the requested kind is removed: after the example above, GetCreatedIds
				// returns [5] and Update 5 stays.
				if (result.Any())
				{
					//remove from internal changes collection
					_changes = _changes.Where(m => m.ChangeType != changeType).ToList();
				}

				return result;
			}
		}

		public void Dispose()
		{
			DatabaseChangesListener.OnDatabaseChangedEvent0 -= OnDatabaseChanged;
		}
	}
}
