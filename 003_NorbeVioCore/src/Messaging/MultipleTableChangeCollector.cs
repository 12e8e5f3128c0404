/*
 * Watches a set of tables, compared without case, and replaces a Guid token whenever one of them
 * changes; callers compare GetState results to see whether anything changed in between. Dispose
 * must be called to detach from the static event, which otherwise keeps the instance alive.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Messaging
{
	public class MultipleTableChangeCollector : IDisposable
	{
		#region Members

		private readonly HashSet<string> _tables;

		private Guid _state;

		static volatile object _syncRoot = new object();

		#endregion

		public MultipleTableChangeCollector(IEnumerable<string> tables)
		{
			_tables = new HashSet<string>(tables, StringComparer.OrdinalIgnoreCase);
			_state = Guid.NewGuid();

			DatabaseChangesListener.OnDatabaseChangedEvent0 += OnDatabaseChanged;
		}

		private void OnDatabaseChanged(DatabaseChange change)
		{
			if (_tables.Contains(change.Table))
			{
				lock (_syncRoot)
				{
					_state = Guid.NewGuid();
				}
			}
		}

		public Guid GetState()
		{
			lock (_syncRoot)
			{
				return _state;
			}
		}

		public void Dispose()
		{
			DatabaseChangesListener.OnDatabaseChangedEvent0 -= OnDatabaseChanged;
		}
	}
}
