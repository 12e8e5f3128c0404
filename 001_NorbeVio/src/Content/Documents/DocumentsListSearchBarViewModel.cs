/*
 * Extends the shared search bar view model with a scan command assigned from outside and a clear
 * command that empties SearchText.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.Documents
{
    public class DocumentsListSearchBarViewModel : SearchBarViewModelBase
    {
        private ICommand _scanCommand;
        private ICommand _clearSearchCommand;

        public ICommand ScanCommand
        {
            get
            {
                return _scanCommand;
            }
            set
            {
                // Set through the base SetField, so a replaced command reaches bindings.
                SetField(ref _scanCommand, value);
            }
        }

        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(()
              => ClearSearch()));

        private Task ClearSearch()
        {
            SearchText = string.Empty;
            // Completes synchronously; the Task return type only fits the command wrapper.
            return Task.CompletedTask;
        }
    }
}
