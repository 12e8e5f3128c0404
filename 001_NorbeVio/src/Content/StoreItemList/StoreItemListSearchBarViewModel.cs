/*
 * Adds filter choices, a selected filter and a scan command to the shared search bar view model.
 * Choosing a different filter runs the base search routine right away, so results follow filter
 * changes without a separate search trigger.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using System.Collections.Generic;
using System.Windows.Input;

namespace NorbeVio.Content.StoreItemList
{
    public class StoreItemListSearchBarViewModel : SearchBarViewModelBase
    {
        private List<PickerItemModel> _filterItems;
        private PickerItemModel _selectedFilterItem;
        private ICommand _scanCommand;
        public List<PickerItemModel> FilterItems
        {
            get => _filterItems;
            set => SetField(ref _filterItems, value);
        }

        public PickerItemModel SelectedFilterItem
        {
            get => _selectedFilterItem;
            set
            {
                // The search runs only when SetField reports a change, so setting the same item
                // again does not search twice.
                if (SetField(ref _selectedFilterItem, value))
                {
                    OnExecuteSearch();
                }
            }
        }

        public ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }
    }
}
