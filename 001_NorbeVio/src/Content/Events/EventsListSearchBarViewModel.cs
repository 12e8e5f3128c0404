/*
 * Gives the events search bar its commands: a scan command that callers assign, and a clear
 * command that empties the search text held by the base view model.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Events
{
    public class EventsListSearchBarViewModel : SearchBarViewModelBase
    {
        private ICommand _scanCommand;
        public ICommand ScanCommand
        {
            get => _scanCommand;
            set => SetField(ref _scanCommand, value);
        }
        
        private ICommand _clearSearchCommand;
        /// <summary>
        /// Built on first read and cached, so bindings always receive the same command instance.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ?? 
                                                (_clearSearchCommand = new CustomCommand(ClearSearchText));

        private Task ClearSearchText()
        {
            SearchText = string.Empty;
            // The work is synchronous, so an already completed task satisfies the asynchronous
            // command signature.
            return Task.CompletedTask;
        }

        public EventsListSearchBarViewModel()
        {   
        }
    }
}
