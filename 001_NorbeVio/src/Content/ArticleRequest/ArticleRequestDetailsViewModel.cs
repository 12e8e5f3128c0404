/*
 * Backs a screen that shows one article's details from a search result and lets the user query
 * where it is stocked. Navigation data supplies the article and a read-only flag, and
 * OnInitializeAsync copies these into bindable properties. CheckCommand sends a sync request for
 * the article number and quantity, parses the response into locations, and then either opens the
 * article list with them or shows a message and navigates back. OpenUrlCommand opens the article's
 * URL and shows a message if that fails.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ArticleList;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace NorbeVio.Content.ArticleRequest
{
    public class ArticleRequestDetailsViewModel : ContentViewModel<ArticleRequestDetailsViewModel.NavigationData>
    {
        private readonly SyncManager _syncManager;
        private readonly IArticleRequestManager _articleRequestManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Used as the starting quantity and again whenever Quantity has been cleared to null
        /// before a check.
        /// </summary>
        private const int DefaultQuantity = 1;
        private double? _quantity;
        private bool _isReadOnly;

        public double? Quantity
        {
            get => _quantity;
            set => SetField(ref _quantity, value);
        }

        public ICommand BackCommand { get; }
        public ICommand CheckCommand { get; }

        /// <summary>
        /// These are plain auto-properties that raise no change notification, so OnInitializeAsync
        /// raises it for each one after assigning them.
        /// </summary>
        public string ArticleNumber { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public double Price { get; set; }
        /// <summary>
        /// Both visibility flags are worked out from the settings manager on every read rather than
        /// cached.
        /// </summary>
        public bool IsPriceVisible => _settingsManager.IsCustomerPriceVisible();
        public double CostPrice { get; set; }
        public bool IsCostPriceVisible => _settingsManager.GetSettings().MobilePriceShowingRules == MobilePriceShowingRulesEnum.ShowAllPricesWithCost;
        public double PurchaseOrderUnit { get; set; }
        public string Location1 { get; set; }
        public string Location2 { get; set; }
        public string Location3 { get; set; }
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetField(ref _isReadOnly, value);
        }

        public string Url { get; set; }
        /// <summary>
        /// Depends on Url, which does not notify, so OnInitializeAsync raises HasUrl explicitly.
        /// </summary>
        public bool HasUrl => !string.IsNullOrEmpty(Url);
        public ICommand OpenUrlCommand { get; }

        public ArticleRequestDetailsViewModel(SyncManager syncManager, IArticleRequestManager articleRequestManager,
            ISettingsManager settingsManager, IDialogService dialogService)
        {
            _syncManager = syncManager;
            _dialogService = dialogService;
            _articleRequestManager = articleRequestManager;
            _settingsManager = settingsManager;

            BackCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            CheckCommand = new CustomCommand(async () =>
            {
                await ExecuteCheckCommand();
            });

            // Launcher.OpenAsync can throw for a URI it cannot parse or handle; any exception is
            // caught and reported with the URL inserted into the message.
            OpenUrlCommand = new CustomCommand(async () =>
            {
                try
                {
                    await Launcher.OpenAsync(Url);
                }
                catch (Exception)
                {
                    await Dialog.ShowMessage(string.Format(SharedStrings.Instructions_CantOpenUri, Url));
                }
            });
        }

        /// <summary>
        /// Requests stock data for the current article, then either navigates on to the location
        /// list or handles the failure.
        /// </summary>
        private async Task ExecuteCheckCommand()
        {
            IsBusy = true;
            // An empty quantity falls back to 1; for example, null sends 1 and 2.5 sends 2.5.
            var result = await _syncManager.StartSyncArticleRequest(ArticleNumber, Quantity ?? DefaultQuantity);
            IsBusy = false;

            // A non-empty ErrorText means the sync failed, so ResultText is parsed only when it is
            // empty.
            if (string.IsNullOrEmpty(result.ErrorText))
            {
                try
                {
                    // A response that cannot be parsed throws, is caught below and is handled like
                    // a sync error.
                    var locations = _articleRequestManager.GetArticleLocationsFromResponse(result.ResultText);
                    // With no locations, the user gets a message and goes back instead of landing
                    // on an empty list.
                    if (locations.Count == 0)
                    {
                        await _dialogService.ShowMessage(SharedStrings.ArticleQuery_NoStores);
                        await Navigation.NavigateBackAsync();
                        return;
                    }

                    await Navigation.NavigateToAsync<ArticleListViewModel, ArticleListViewModel.NavigationData>(new ArticleListViewModel.NavigationData()
                    {
                        Locations = locations
                    });
                }
                catch (Exception)
                {
                    await HandleQueryFailure();
                }
            }
            else
            {
                await HandleQueryFailure();
            }
        }

        /// <summary>
        /// Every failure path leaves the details screen after the user dismisses the message.
        /// </summary>
        private async Task HandleQueryFailure()
        {
                await _dialogService.ShowMessage(SharedStrings.ArticleQuery_SyncFailed);
                await Navigation.NavigateBackAsync();
        }

        protected override Task OnInitializeAsync()
        {
            // Reset on every initialization so a quantity from an earlier visit does not carry
            // over.
            Quantity = DefaultQuantity;

            ArticleNumber = Context.Article.ArticleNumber;
            Description = Context.Article.Description;
            Price = Context.Article.Inner.Price;
            CostPrice = Context.Article.Inner.CostPrice;
            Unit = Context.Article.Inner.Unit;
            PurchaseOrderUnit = Context.Article.Inner.PurchaseUnit;
            Url = Context.Article.Inner.URL;

            Location1 = Context.Article.Inner.Location1;
            Location2 = Context.Article.Inner.Location2;
            Location3 = Context.Article.Inner.Location3;

            IsReadOnly = Context.IsReadOnly;
            // The read-only mode shows the details title; otherwise the query title is used.
            Title = IsReadOnly ? SharedStrings.ArticleDetails_Title : SharedStrings.ArticleQuery_Title;

            // Needed because the properties above were set without notification, and bindings
            // would otherwise keep their old values.
            OnPropertyChanged(nameof(ArticleNumber));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(Price));
            OnPropertyChanged(nameof(CostPrice));
            OnPropertyChanged(nameof(Unit));
            OnPropertyChanged(nameof(PurchaseOrderUnit));
            OnPropertyChanged(nameof(Url));
            OnPropertyChanged(nameof(HasUrl));
            OnPropertyChanged(nameof(Location1));
            OnPropertyChanged(nameof(Location2));
            OnPropertyChanged(nameof(Location3));

            // All the work is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Article and its Inner object must be non-null, because OnInitializeAsync reads both
        /// without checks.
        /// </summary>
        public class NavigationData
        {
            public BaseMaterialSearchItemViewModel Article { get; set; }
            public bool IsReadOnly { get; set; }
        }
    }
}
