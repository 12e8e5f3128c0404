/*
 * Receives raw row-change notifications and keeps the latest change per table under a
 * reader-writer lock, then raises two static events, OnDatabaseChangedEvent0 first. GetChanges
 * returns the tables changed after a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace NorbeVio.Core.Messaging
{
	public class DatabaseChangesListener
	{
		#region Members

		public static Dictionary<string, DatabaseChange> Log = new Dictionary<string, DatabaseChange>();

		private static ReaderWriterLockSlim _lockSlim = new ReaderWriterLockSlim();

		#endregion

		public static event Action<DatabaseChange> OnDatabaseChangedEvent0;
		public static event Action<DatabaseChange> OnDatabaseChangedEvent;

		public static void OnDatabaseChanged(object user_data, int type, string database, string table, long rowId)
		{
			DatabaseChange change = null;

			try
			{
				_lockSlim.EnterWriteLock();

				// One DatabaseChange per table is reused and overwritten, so event handlers get an
				// object that the next change will alter; keep a Clone to hold on to it.
				if (Log.TryGetValue(table, out change))
				{
					change.Initialize(table, Convert.ToInt32(rowId), type, DateTime.Now);
				}
				else
				{
					change = new DatabaseChange(table, Convert.ToInt32(rowId), type, DateTime.Now);
					Log.Add(table, change);
				}
			}
			finally
			{
				_lockSlim.ExitWriteLock();
			}
 
			(OnDatabaseChangedEvent0)?.Invoke(change);
			(OnDatabaseChangedEvent)?.Invoke(change);
		}
                
		public static List<DatabaseChange> GetChanges(DateTime since)
		{
			try
			{
				_lockSlim.EnterReadLock();

				// Only changes strictly later than since are returned, and they are the shared
				// instances, not copies.
				return Log.Where(x => x.Value.TimeStamp > since).Select(x => x.Value).ToList();
			}
			finally
			{
				_lockSlim.ExitReadLock();
			}
		}
	}
}
