/*
 * Picker editor for list items. Init builds entries from Item.PickerValues and selects the one
 * that matches the state ignoring case, or else a new entry that holds the raw state. When
 * ListSelectionRequired is set, a blank none entry goes first and is selected if nothing else is;
 * otherwise the field is editable and StandardValue holds free text. SelectedItem, StandardValue
 * and the text-change command all write Item.State, announce IsInvalid and raise StateChanged, but
 * only a picker selection asks to move on to the next item. A scan selects a matching entry, or,
 * in editable mode, a new entry made from the scanned text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class PickerChecklistItemStateViewModel : BaseChecklistItemStateViewModel
	{
		private ChecklistItemPickerModel _selectedItem;
		private List<ChecklistItemPickerModel> _pickerItems;
		private bool _isEditable;
		private string _standardValue;

		public ChecklistItemPickerModel SelectedItem
		{
			get => _selectedItem;
			set
			{
				// Selecting null sets the state to null.
				if (SetField(ref _selectedItem, value))
				{
					Item.State = _selectedItem?.Value;
					OnPropertyChanged(nameof(IsInvalid));
					OnStateChanged(true);
				}
			}
		}

		public List<ChecklistItemPickerModel> PickerItems
		{
			get => _pickerItems;
			set => SetField(ref _pickerItems, value);
		}

		public bool IsEditable
		{
			get => _isEditable;
			set => SetField(ref _isEditable, value);
		}

		public string StandardValue
		{
			get => _standardValue;
			set
			{
				if (SetField(ref _standardValue, value))
				{
					Item.State = value;
					OnPropertyChanged(nameof(IsInvalid));
					OnStateChanged(false);
				}
			}
		}

		public ICommand TextChangedCommand { get; set; }

		/// <summary>
		/// The null check covers reads made before Init has set Item.
		/// </summary>
		public bool IsInvalid => Item != null && Item.ItemValueRequired && string.IsNullOrEmpty(Item.State);

		public PickerChecklistItemStateViewModel(bool isReadOnly, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange) 
			: base(isReadOnly, handleModelStateChange)
		{
			ContentTypePickerIsVisible = true;
			TextChangedCommand = new CustomCommand<TextChangedEventArgs>(TextChangedCommandHandler);
		}

		private Task TextChangedCommandHandler(TextChangedEventArgs args)
		{
			// Null text is stored as an empty string.
			Item.State = args.NewTextValue ?? string.Empty;
			OnPropertyChanged(nameof(IsInvalid));
			OnStateChanged(false);

			return Task.CompletedTask;
		}

		public override void Init(CommonItemContentItemModel checklistItem)
		{
			base.Init(checklistItem);

			var items = Item.PickerValues
				.Select(value => new ChecklistItemPickerModel(value.Value, value.DependencyValue))
				.ToList();

			var oneSelectionRequired = Item.ListSelectionRequired;
			PickerItems = items;

			var selectedItemState = checklistItem.State;
			var needToSetupSelectedItem = !string.IsNullOrEmpty(selectedItemState);

			if (needToSetupSelectedItem)
			{
				// The state is set to the entry's own Value, so a state "yes" that matches entry
				// "Yes" becomes "Yes". Because this goes through the setter, StateChanged(true) is
				// raised during Init.
				SelectedItem = PickerItems.FirstOrDefault(model =>
					model.Value.Equals(selectedItemState, StringComparison.OrdinalIgnoreCase))
								?? new ChecklistItemPickerModel(selectedItemState, "");
			}
			else
			{
				SelectedItem = null;
			}

			OnPropertyChanged(nameof(IsInvalid));

			if (oneSelectionRequired)
			{
				var noneItem = new ChecklistItemPickerModel(string.Empty, null);
				// items is the same list instance as PickerItems, so the none entry also appears
				// there.
				items.Insert(0, noneItem);

				if (SelectedItem == null)
				{
					// The none entry's Value is empty, so the state becomes empty and IsInvalid
					// stays true when a value is required.
					SelectedItem = noneItem;
				}
			}
			else
			{
				IsEditable = true;
				// The field is set directly so the StandardValue setter does not rewrite
				// Item.State or raise StateChanged; the change is then announced by hand.
				_standardValue = SelectedItem?.Label ?? (needToSetupSelectedItem ? selectedItemState : string.Empty);
				OnPropertyChanged(nameof(StandardValue));
			}
		}

		public override void ScanCompleted(ScanResult result)
		{
			if (result == null)
			{
				return;
			}

			// Matches exactly and with case, unlike the match in Init.
			var picker = PickerItems.FirstOrDefault(x => x.Value == result.Text);

			if (picker != null)
			{
				SelectedItem = picker;
				return;
			}

			// When a selection is required, a scan that matches no entry is ignored.
			if (IsEditable)
			{
				SelectedItem = new ChecklistItemPickerModel(result.Text, "");
			}
		}
	}
}
