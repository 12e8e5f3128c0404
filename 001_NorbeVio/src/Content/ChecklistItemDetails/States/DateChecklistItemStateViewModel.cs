/*
 * Date editor for a checklist item. Init parses the item state into Date. Each change to Date
 * writes the formatted text back to Item.State, updates IsValueInvalid and raises StateChanged
 * without moving on to the next item. Whether time is shown and stored follows the item's OnlyDate
 * flag.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class DateChecklistItemStateViewModel : BaseChecklistItemStateViewModel
	{
		private bool _supportsTime;
		private DateTime? _date;
		private bool _isValueInvalid;

		public bool SupportsTime
		{
			get => _supportsTime;
			set => SetField(ref _supportsTime, value);
		}

		public DateTime? Date
		{
			get => _date;
			set
			{
				if (SetField(ref _date, value))
				{
					// Clearing the date leaves an empty state; the time part is written only when
					// the item is not date-only.
					Item.State = _date == null
						? string.Empty
						: ChecklistSpecial.StateDateTimeToString(_date.Value, !Item.OnlyDate);

					IsValueInvalid = Item.ItemValueRequired && _date == null;

					OnStateChanged(false);
				}
			}
		}

		public bool IsValueInvalid
		{
			get => _isValueInvalid;
			set => SetField(ref _isValueInvalid, value);
		}

		public DateChecklistItemStateViewModel(bool isReadOnly, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange) 
			: base(isReadOnly, handleModelStateChange)
		{
			ContentTypeDateIsVisible = true;
		}

		public override void Init(CommonItemContentItemModel checklistItem)
		{
			base.Init(checklistItem);

			SupportsTime = !checklistItem.OnlyDate;
			var date = ChecklistSpecial.StateStringToDateTime(checklistItem.State);

			// A parse result equal to default(DateTime) counts as no date, so Date stays null.
			if (date != default(DateTime))
			{
				// This runs the setter, so during Init the state is rewritten in the stored format
				// and StateChanged is raised.
				Date = date;
			}

			// Set from ItemValueRequired and whether a date is present; updated when Date changes.
			IsValueInvalid = Item.ItemValueRequired && Date == null;
		}
	}
}
