using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Extensions
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// The position of the first element equal to the item in enumeration order, or -1.
		/// </summary>
		public static int IndexOf<T>(this IEnumerable<T> source, T item)
		{
			var comparer = EqualityComparer<T>.Default;
			int index = 0;
			foreach (var element in source)
			{
				if (comparer.Equals(element, item))
				{
					return index;
				}

				index++;
			}

			return -1;
		}

		/// <summary>
		/// The position of the first element matching the predicate in enumeration order, or -1.
		/// </summary>
		public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			int index = 0;
			foreach (var element in source)
			{
				if (predicate(element))
				{
					return index;
				}

				index++;
			}

			return -1;
		}
	}
}
