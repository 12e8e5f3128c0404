/*
 * View model for the checklist search bar: it adds a scan command that the owner assigns, and a
 * lazily created command that empties the search text.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content.ChecklistList
{
    public class ChecklistListSearchBarViewModel : Shared.SearchBarViewModelBase
    {
        ICommand _scanCommand;
        ICommand _clearSearchCommand;

        public ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }

        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearch));
        /// <summary>
        /// Returns a completed task because clearing is synchronous.
        /// </summary>
        private Task ClearSearch()
        {
            SearchText = string.Empty;

            return Task.CompletedTask;
        }
    }
}
