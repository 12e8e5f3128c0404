using System;
using System.Collections.Concurrent;

namespace NorbeVio.Core.CacheProvider
{
	public class ConcurrentMemoryCache : ICache
	{
		private class Entry
		{
			public Entry(object value, object state)
			{
				Value = value;
				State = state;
			}

			public object Value { get; }
			public object State { get; }
		}

		private readonly ConcurrentDictionary<string, Entry> _entries = new ConcurrentDictionary<string, Entry>();

		public T GetObject<T>(string key, object state) where T : class
		{
			if (_entries.TryGetValue(key, out var entry) && Equals(entry.State, state))
			{
				return entry.Value as T;
			}

			return null;
		}

		public void SetObjectAsStrongReference(string key, object value, object state)
		{
			_entries[key] = new Entry(value, state);
		}

		public T GetOrCreateAsStrongReference<T>(string key, Func<T> create, Func<object> state) where T : class
		{
			// The state is read before the value is built, so a change made meanwhile makes the
			// stored entry stale instead of hiding it.
			var currentState = state();
			var value = GetObject<T>(key, currentState);
			if (value == null)
			{
				value = create();
				SetObjectAsStrongReference(key, value, currentState);
			}

			return value;
		}
	}
}
