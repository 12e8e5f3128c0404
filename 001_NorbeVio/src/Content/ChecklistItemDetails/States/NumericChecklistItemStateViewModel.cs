/*
 * Numeric editor for a checklist item. Init parses the item state as a double or as a long, chosen
 * by StoreAsDouble, and then loads the min and max bounds. Each change to StateValue writes the
 * formatted number back to Item.State, announces IsValueInvalid and raises StateChanged without
 * moving on to the next item.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class NumericChecklistItemStateViewModel : BaseChecklistItemStateViewModel
	{
		private double? _stateValue;
		private double _maxValue;
		private double _minValue;
		private bool _storeAsDouble;

		public double? StateValue
		{
			get => _stateValue;
			set
			{
				if (SetField(ref _stateValue, value))
				{
					// IsValueInvalid is computed from _stateValue, so its change has to be
					// announced by hand.
					OnPropertyChanged(nameof(IsValueInvalid));
					Item.State = ChecklistSpecial.StateNumericToString(_stateValue, Item.StoreAsDouble);
					OnStateChanged(false);
				}
			}
		}

		public double MaxValue
		{
			get => _maxValue;
			set => SetField(ref _maxValue, value);
		}

		public double MinValue
		{
			get => _minValue;
			set => SetField(ref _minValue, value);
		}

		public bool IsValueInvalid => Item.ItemValueRequired && !_stateValue.HasValue;

		public bool StoreAsDouble
		{
			get => _storeAsDouble;
			set => SetField(ref _storeAsDouble, value);
		}

		public NumericChecklistItemStateViewModel(bool isEnabled, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange) 
			: base(isEnabled, handleModelStateChange)
		{
			ContentTypeNumericIsVisible = true;
		}

		public override void Init(CommonItemContentItemModel checklistItem)
		{
			base.Init(checklistItem);
			StoreAsDouble = checklistItem.StoreAsDouble;
			var state = Item.State;

			if (!string.IsNullOrEmpty(state))
			{
				// Text that does not parse leaves StateValue null and Item.State unchanged. For
				// example, "12.5" fails long.TryParse when StoreAsDouble is false.
				if (StoreAsDouble)
				{
					var doubleValue = NumberHelper.GetDouble(state);

					if (doubleValue != null)
					{
						StateValue = doubleValue;
					}
				}
				else
				{
					if (long.TryParse(state, out var longValue))
					{
						StateValue = longValue;
					}
				}

				
			}
			else
			{
				// When _stateValue is already null, SetField sees no change, so nothing is written
				// or raised.
				StateValue = null;
			}
			
			// The bounds are only stored here; nothing in this class clamps StateValue to them.
			MinValue = ChecklistSpecial.GetNumericItemMinValue(checklistItem);
			MaxValue = ChecklistSpecial.GetNumericItemMaxValue(checklistItem);
		}
	}
}
