/*
 * Shows an article passed in by navigation, lets the user set an amount (starting at 1), and
 * queries the store manager with it. The caller's navigation data is copied into bindable
 * properties when the page initializes. The check command sends the current ArticleNumber and
 * Amount to GetArticleQueryItemsAsync. An empty result shows a message and keeps the page open;
 * any other result is passed on to StoreItemRequestListViewModel.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.StoreItemRequest
{
    public class StoreItemRequestDetailsViewModel : ContentViewModel<StoreItemRequestDetailsViewModel.NavigationData>
    {
        /// <summary>
        /// Carries the caller's values; it is read only in OnInitializeAsync, so later changes to
        /// these properties do not reach it.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(string aricleNumber, string description)
            {
                AricleNumber = aricleNumber;
                Description = description;
            }

            public string AricleNumber { get; }
            public string Description { get; }
        }

        #region Fields

        private readonly IStoreManager _storeManager;
        private string _articleNumber;
        private string _description;
        /// <summary>
        /// Starts at 1, so checking without editing the amount queries with an amount of 1.
        /// </summary>
        private double _amount = 1;

        #endregion

        #region Constructor

        public StoreItemRequestDetailsViewModel(IStoreManager storeManager)
        {
            _storeManager = storeManager;
            Title = SharedStrings.ArticleQuery_Title;

            // Only navigates back; edits made on this page are not passed anywhere.
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            CheckCommand = new CustomCommand(CheckCommandHandler);
        }

        #endregion

        #region Properties

        public ICommand CheckCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetField(ref _description, value);
            }
        }

        public string ArticleNumber
        {
            get
            {
                return _articleNumber;
            }
            set
            {
                SetField(ref _articleNumber, value);
            }
        }

        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                SetField(ref _amount, value);
            }
        }

        #endregion

        #region LifeCircle

        /// <summary>
        /// Fills the bound properties from Context before the user can act. The false passed to
        /// FromResult has no effect because the method returns a plain Task.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            ArticleNumber = Context.AricleNumber;
            Description = Context.Description;
            return Task.FromResult(false);
        }

        #endregion

        #region CommandHandlers

        private async Task CheckCommandHandler()
        {
            // Set before the try so the finally clears it on every path: the early return, the
            // caught sync failure, or any other exception.
            IsBusy = true;
            try
            {
                var result = await _storeManager.GetArticleQueryItemsAsync(ArticleNumber, Amount);

                if (!result.Any())
                {
                    // An empty result ends here and the page stays open.
                    await Dialog.ShowMessage(SharedStrings.ArticleQuery_NoStores);
                    return;
                }

                await Navigation.NavigateToAsync<StoreItemRequestListViewModel, StoreItemRequestListViewModel.NavigationData>(new StoreItemRequestListViewModel.NavigationData(result));
            }
            catch (SyncFailedException)
            {
                // Only SyncFailedException is caught; other exceptions still propagate after
                // IsBusy is cleared.
                await Dialog.ShowMessage(SharedStrings.Sync_FailedMessage, SharedStrings.Common_Sorry);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
