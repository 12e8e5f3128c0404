/*
 * Adds a clear command to the shared search-bar view model. Running the command sets SearchText to
 * an empty string and completes synchronously.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Shared.SearchBar
{
    public class SimpleTextSearchBarViewModel : SearchBarViewModelBase
    {
        #region COMMANDS

        private ICommand _clearSearchCommand = null;

        public ICommand ClearSearchCommand
        {
            // The command is created on first read and then cached, so every binding gets the same
            // instance.
            get { return _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearchText)); }
        }

        private Task ClearSearchText()
        {
            SearchText = string.Empty;
            return Task.CompletedTask;
        }
        #endregion
    }
}
