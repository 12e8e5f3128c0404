/*
 * Holds the search-bar state for the material list. Toggling the checkbox reruns the search
 * through the base class, the quote mode chooses the checkbox label, and a cached command empties
 * the search text.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.MaterialList
{
    public class MaterialListSearchBarViewModel : SearchBarViewModelBase
    {
        #region Private properties

        #region fields

        private bool _checkboxStatus;

        private bool _isQuoteMetarialMode;

        private string _searchText;

        private ICommand _clearSearchCommand;

        #endregion fields

        #endregion Private properties

        #region Public properties

        /// <summary>
        ///     Determines the checkbox status.
        /// </summary>
        /// <value>The checkbox status.</value>
        public bool CheckboxStatus
        {
            get => _checkboxStatus;
            set
            {
                // The search reruns only when SetField reports a changed value, so assigning the
                // same status again does nothing.
                if (SetField(ref _checkboxStatus, value))
                {
                    OnExecuteSearch();
                }
            }
        }

        public bool IsQuoteMetarialMode
        {
            get => _isQuoteMetarialMode;
            set
            {
                SetField(ref _isQuoteMetarialMode, value);
                // CheckboxText depends on this mode, so its change is raised after every
                // assignment, even when the value is unchanged.
                OnPropertyChanged(nameof(CheckboxText));
            }
        }

        public string CheckboxText => IsQuoteMetarialMode ? SharedStrings.MaterialList_HideMovedEntries : SharedStrings.MaterialList_DisplayEntriesWith0Quantity;

        /// <summary>
        /// The command is created on first access and then reused, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new CustomCommand(ClearSearch));

        #endregion Public properties


        #region Private methods

        private Task ClearSearch()
        {
            SearchText = string.Empty;
            // This completes synchronously; it returns a Task to fit the delegate that
            // CustomCommand is built with.
            return Task.CompletedTask;
        }
        #endregion Private methods
    }
}
