using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Shared
{
    public class SearchBarViewModelBase : ViewModelBase
    {
        public enum SearchTypeEnum
        {
            NoSearchWhenTyping,
            ExecuteSearch,
            ThrottleSearch
        }

        public SearchTypeEnum SearchTextType { get; set; }
        private string _searchText;
        
        public virtual bool IsSearchAlteredByUser()
        {
            // Any text that is not empty counts as changed by the user, even if it was set in
            // code.
            return !String.IsNullOrEmpty(SearchText);
        }

        public string SearchText
        {
            get { return _searchText; }
            set 
            {
                // A search starts only when the text actually changes, so setting the same value
                // again does nothing. NoSearchWhenTyping never starts a search from typing.
                if(SetField(ref _searchText, value))   
                {
                    if(SearchTextType == SearchTypeEnum.ExecuteSearch)
                    {
                        OnExecuteSearch();
                    }
                    else if(SearchTextType == SearchTypeEnum.ThrottleSearch)
                    {
                        ThrottleSearch();
                    }
                }
            }
        }

        private CancellationTokenSource throttleCts = new CancellationTokenSource();

        protected void ThrottleSearch()
        {
            // While search is disabled, typing neither starts nor cancels a pending delay, so a
            // delay that was already started can still fire.
            if(IsSearchEnabled)
            {
                // The new source is swapped in and the old one cancelled. Its delay then ends as
                // cancelled, so only the most recent keystroke starts a search.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();

                // The continuation runs only after a full 500 ms delay with no further typing. It
                // runs on the captured synchronization context, so search handlers run on the UI
                // context.
                Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token)
                .ContinueWith((a) => { OnExecuteSearch(); },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                ThreadHelper.CurrentSynchronizationContext);
            }
        }

        /// <summary>
        /// Gets the cancel search command.
        /// </summary>
        /// <returns>ICommand.</returns>
        public ICommand CancelCommand => new CustomCommand(OnCancelSearch);

        /// <summary>
        /// Gets the search command.
        /// </summary>
        /// <returns>ICommand.</returns>
        public ICommand SearchCommand => new CustomCommand(() =>
        {
            SearchButtonPressed = true;

            // SearchButtonPressed is set before this check, so a press is recorded even when no
            // search is raised.
            if (IsInitialized && IsSearchEnabled)
            {
                ExecuteSearch?.Invoke(this, EventArgs.Empty);
            }
            return Task.CompletedTask;
        });

        /// <summary>
        /// Gets whether the last search was started by the search command.
        /// </summary>
        /// <returns>bool.</returns>
        public bool SearchButtonPressed { get; private set; } = false;

        /// <summary>
        /// Gets whether the search bar has been initialized.
        /// </summary>
        /// <returns>bool.</returns>
        public bool IsInitialized { get; private set; } = false;

        /// <summary>
        /// Gets or sets the search enabled.
        /// </summary>
        /// <returns>bool.</returns>
        public bool IsSearchEnabled { get; set; } = true;

        /// <summary>
        /// Called when [Execute Search].
        /// </summary>
        public event EventHandler ExecuteSearch;

        /// <summary>
        /// Called when [Cancel Search].
        /// </summary>
        public event EventHandler CancelSearch;

        /// <summary>
        /// Marks the search bar as initialized.
        /// </summary>
        public void MarkAsInitialized()
        {
            IsInitialized = true;
        }

        /// <summary>
        /// Raises the search when the search text changes.
        /// </summary>
        protected virtual void OnExecuteSearch()
        {
            // This is cleared here, so a search started by typing or by the throttle shows as not
            // started from the button.
            SearchButtonPressed = false;

            // Searches are held back until MarkAsInitialized is called, so text that is set during
            // setup does not raise ExecuteSearch.
            if (IsInitialized && IsSearchEnabled)
            {
                ExecuteSearch?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when clear search text button is clicked.
        /// </summary>
        protected Task OnCancelSearch()
        {
            CancelSearch?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
