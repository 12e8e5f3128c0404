using System;

namespace NorbeVio.Core.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Ordinal substring search; a null text contains nothing.
		/// </summary>
		public static bool ContainsOrdinal(this string text, string value, bool ignoreCase = true)
		{
			if (text == null || value == null)
			{
				return false;
			}

			return text.IndexOf(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
		}

		/// <summary>
		/// The text itself, or the fallback when the text is null or empty.
		/// </summary>
		public static string CoalesceEmpty(this string text, string fallback = null)
		{
			return string.IsNullOrEmpty(text) ? fallback : text;
		}

		/// <summary>
		/// Joins both parts with the delimiter when both have text, otherwise returns the one that has.
		/// </summary>
		public static string AddWithOptionalDelimeter(this string text, string delimiter, string addition)
		{
			if (string.IsNullOrEmpty(addition))
			{
				return text;
			}

			if (string.IsNullOrEmpty(text))
			{
				return addition;
			}

			return text + delimiter + addition;
		}

		public static string ConvertLineFeedToCarriageReturn(this string text)
		{
			return text?.Replace("\r\n", "\r").Replace("\n", "\r");
		}

		public static string ConvertCarriageReturnToLineFeed(this string text)
		{
			return text?.Replace("\r\n", "\n").Replace("\r", "\n");
		}
	}
}
