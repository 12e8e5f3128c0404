using System;

namespace NorbeVio.Core.CacheProvider
{
	/// <summary>
	/// Values are kept under a key together with the state they were computed for; a value is
	/// returned only while the caller's current state equals the stored one.
	/// </summary>
	public interface ICache
	{
		T GetObject<T>(string key, object state) where T : class;

		void SetObjectAsStrongReference(string key, object value, object state);

		T GetOrCreateAsStrongReference<T>(string key, Func<T> create, Func<object> state) where T : class;
	}

	/// <summary>
	/// Boxes a value type so that it can be cached.
	/// </summary>
	public class CacheValueTypeWrapper<T> where T : struct
	{
		public T Value { get; }

		public CacheValueTypeWrapper(T value)
		{
			Value = value;
		}
	}
}
