using System;

namespace NorbeVio.Core.Composition
{
	/// <summary>
	/// Base of the lazy wrappers: the wrapped object is built by the factory on first use.
	/// </summary>
	public abstract class ContainerObjectWrapper<T>
	{
		protected readonly Lazy<T> _lazy;

		protected ContainerObjectWrapper(Func<T> factory)
		{
			_lazy = new Lazy<T>(factory);
		}
	}
}
