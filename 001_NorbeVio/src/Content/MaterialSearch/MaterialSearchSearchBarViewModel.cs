/*
 * Holds the bindable state of a material search bar: a text entry, a picker and a checkbox. Each
 * setter raises change notifications through SetField. Replacing the picker items selects the
 * first item, which starts a search, and refreshes picker visibility. Toggling the checkbox raises
 * RefreshPickerContent so that a listener can supply new items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.MaterialSearch
{
	
	public class MaterialSearchSearchBarViewModel : SearchBarViewModelBase
	{
		private bool _isSearchEntryVisible = true;
		
		public bool IsSearchEntryVisible
		{
			get => _isSearchEntryVisible;
			set => this.SetField(ref _isSearchEntryVisible, value);
		}

		private bool _isSearchPickerVisible = true;
		public event EventHandler RefreshPickerContent;

		public bool IsSearchPickerVisible
		{
			// The picker shows only when it is enabled and at least one item has a non-negative
			// Id. With null items the comparison is false, so the picker is hidden.
			get => _isSearchPickerVisible && PickerItems?.Where(elem => elem.Id >= 0).Count() > 0;
			set => this.SetField(ref _isSearchPickerVisible, value);
		}

		private IEnumerable<PickerItemModel> _pickerItems;
		
		public IEnumerable<PickerItemModel> PickerItems
		{
			get => _pickerItems;
			set
			{
				if (this.SetField(ref _pickerItems, value))
				{
					// A null or empty list sets SelectedItem to null, which still starts a search
					// if the previous selection was not null.
					SelectedItem = _pickerItems?.FirstOrDefault();

					OnPropertyChanged(nameof(IsSearchPickerVisible));
				}
			}
		}

		private string _pickerTitle;

		public string PickerTitle
		{
			get => _pickerTitle;
			set => this.SetField(ref _pickerTitle, value);
		}

		private PickerItemModel _selectedItem;
		
		public PickerItemModel SelectedItem
		{
			get => _selectedItem;
			set
			{
				if (this.SetField(ref _selectedItem, value))
					OnExecuteSearch();
			}
		}

		private string _checkboxTitle;

		public string CheckboxTitle
		{
			get => _checkboxTitle;
			set => this.SetField(ref _checkboxTitle, value);
		}

		private bool _isCheckboxVisible;

		public bool IsCheckboxVisible
		{
			get => _isCheckboxVisible;
			set => this.SetField(ref _isCheckboxVisible, value);
		}

		private bool _checkboxStatus;

		public bool CheckboxStatus
        {
			get => _checkboxStatus;
            set
            {
				if (this.SetField(ref _checkboxStatus, value))
					RefreshPickerContent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
