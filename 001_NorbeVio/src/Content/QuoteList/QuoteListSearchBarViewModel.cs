/*
 * Adds a settable scan command to the shared search-bar view model, stored through the base
 * SetField helper.
 */
using System.Windows.Input;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.QuoteList
{
    public class QuoteListSearchBarViewModel : SearchBarViewModelBase
    {
        private ICommand _scanCommand;

        public ICommand ScanCommand
        {
            get { return _scanCommand; }
            set { SetField(ref _scanCommand, value); }
        }
    }
}
