using System;
using System.Reflection;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Core.Extensions
{
	public static class TypeExtensions
	{
		public static T GetAttribute<T>(this Type type, bool inherit) where T : Attribute
		{
			return type.GetCustomAttribute<T>(inherit);
		}

		public static ModalAttribute GetModalAttribute(this Type type)
		{
			return type.GetAttribute<ModalAttribute>(true);
		}

		public static bool HasMasterViewModelAttribute(this Type type)
		{
			return type.GetAttribute<MasterViewModelAttribute>(true) != null;
		}

		/// <summary>
		/// True when the type or one of its base types is built from the open generic type.
		/// </summary>
		public static bool IsSubclassOfRawGeneric(this Type type, Type genericTypeDefinition)
		{
			for (var current = type; current != null && current != typeof(object); current = current.BaseType)
			{
				var definition = current.IsGenericType ? current.GetGenericTypeDefinition() : current;
				if (definition == genericTypeDefinition)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Copies every public readable and writable instance property value to the target.
		/// </summary>
		public static void CopyPropertiesTo<T>(this T source, T target)
		{
			foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					property.SetValue(target, property.GetValue(source));
				}
			}
		}

		public static int ToInt(this Enum value)
		{
			return Convert.ToInt32(value);
		}
	}
}
