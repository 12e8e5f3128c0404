using System;
using System.ComponentModel;

namespace NorbeVio.Core.Extensions
{
	public static class NotifyPropertyChangedExtensions
	{
		/// <summary>
		/// Calls the callback with the property's new value each time the source reports that
		/// property changed.
		/// </summary>
		public static void ListenTo<T>(this INotifyPropertyChanged source, object listener, string propertyName, Action<T> callback)
		{
			var property = source.GetType().GetProperty(propertyName);

			source.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == propertyName || string.IsNullOrEmpty(e.PropertyName))
				{
					callback((T)property.GetValue(source));
				}
			};
		}
	}
}
