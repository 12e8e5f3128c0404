using System.Reflection;

namespace NorbeVio.Core.Extensions
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Reads a public property by name, following a dotted path ("Customer.Name"). A null object
		/// on the way or a missing property gives null.
		/// </summary>
		public static object GetProperty(this object source, string propertyPath)
		{
			if (string.IsNullOrEmpty(propertyPath))
				return source;

			var value = source;
			foreach (var name in propertyPath.Split('.'))
			{
				if (value == null)
					return null;
				var property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
				if (property == null)
					return null;
				value = property.GetValue(value);
			}
			return value;
		}
	}
}
