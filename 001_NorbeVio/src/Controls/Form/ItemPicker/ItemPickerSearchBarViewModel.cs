/*
 * View model for the item picker's search bar. ClearSearchCommand is created once on first access
 * and clears SearchText. OnExecuteItemSearch gives outside callers a public way to run the base
 * class's search.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls.Form.ItemPicker
{
    public class ItemPickerSearchBarViewModel : SearchBarViewModelBase
    {
        private ICommand _clearSearchCommand;

        public ICommand ClearSearchCommand
        {
            get
            {
                if (_clearSearchCommand == null) _clearSearchCommand = new CustomCommand(ClearSearch);
                return _clearSearchCommand;
            }
        }

        private Task ClearSearch()
        {
            SearchText = string.Empty;
            return Task.CompletedTask;
        }

        public void OnExecuteItemSearch()
        {
            OnExecuteSearch();
        }

    }
}
