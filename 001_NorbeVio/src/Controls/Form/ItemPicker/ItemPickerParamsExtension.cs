/*
 * Prefilter state for an item picker: a toggle, whether it is visible, its text and an item
 * predicate.
 */
using System;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class ItemPickerParamsExtension
    {
		private bool _isPrefilterEnabled;
		public Action<bool> UpdatePrefilterEnabled;
		public bool IsPrefilterEnabled
		{
			get => _isPrefilterEnabled;
			// UpdatePrefilterEnabled must be assigned before the first set, because the setter
			// invokes it directly.
			set
			{
				_isPrefilterEnabled = value;
				UpdatePrefilterEnabled.Invoke(_isPrefilterEnabled);
			}
		}
		public bool IsPrefilterVisible { get; set; }
		public string PrefilterText { get; set; }
		public Func<object, bool> FilterExpression { get; set; }
	}
}
