/*
 * Extends the shared search bar view model with a command that empties SearchText. The command is
 * created on first access and the same instance is reused afterwards.
 */
using NorbeVio.Core.Services;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services;
using NorbeVio.Core.Messaging;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal;
using NorbeVio.Resource;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Contacts
{
    public class ContactListSearchBarViewModel : SearchBarViewModelBase
    {
        #region Private Static Data Members
        #endregion
        #region Private Member Variables
        private ICommand _clearSearchCommand;
        #endregion

        #region Public Property Accessors
        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearchText));
        #endregion

        #region Private Methods
        private Task ClearSearchText()
        {
            SearchText = string.Empty;

            // Clearing is synchronous, so an already-completed task satisfies the task-returning
            // action given to CustomCommand.
            return Task.CompletedTask;
        }
        #endregion
    }
}
