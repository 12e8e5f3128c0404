/*
 * One picker entry: Value is what gets stored as the item state, and Label is the text shown for
 * it.
 */
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class ChecklistItemPickerModel
	{
		private readonly string _value;
		private readonly string _dependencyValue;

		/// <summary>
		/// A null or empty value shows the localized none text; otherwise the dependency value
		/// follows after a space, so "5" and "mm" give "5 mm".
		/// </summary>
		public string Label
		{
			get
			{
				if (string.IsNullOrEmpty(_value))
				{
					return SharedStrings.Common_OptionNone;
				}

				if (string.IsNullOrEmpty(_dependencyValue))
				{
					return _value;
				}

				return $"{_value} {_dependencyValue}";
			}
		}

		public string Value => _value;

		public ChecklistItemPickerModel(string value, string dependencyValue)
		{
			_value = value;
			_dependencyValue = dependencyValue;
		}
	}
}
