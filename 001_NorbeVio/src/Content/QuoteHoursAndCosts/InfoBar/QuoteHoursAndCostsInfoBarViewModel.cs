/*
 * Builds the info bar text for a quote's hour-and-cost, material and total prices, and offers a
 * sync that refreshes those prices. Invalidate queries the quote manager for the totals and for
 * whether any entry lacks a price. It then formats the three strings and raises change
 * notifications for them and for the sync button's visibility. The sync command updates prices
 * through the sync manager, recomputes the bar, and then awaits the optional callback from the
 * navigation data.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.ViewModels;
using NorbeVio.Sync.Interfaces;
using Newtonsoft.Json;
using Resx = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.QuoteHoursAndCosts.InfoBar
{
    public class QuoteHoursAndCostsInfoBarViewModel : ContentViewModel<QuoteHoursAndCostsInfoBarViewModel.NavigationData>
    {
        [JsonIgnore]
        private readonly IQuoteManager _quoteManager;

        [JsonIgnore]
        private readonly ISyncManager _syncManager;

        #region Properties

        public string HoursInfo { get; set; }
        public string MaterialInfo { get; set; }
        public string TotalInfo { get; set; }
        public bool IsSyncButtonVisible { get; set; }

        #endregion
        #region Commands

        public ICommand SyncCommand { get; }

        #endregion

        public QuoteHoursAndCostsInfoBarViewModel(IQuoteManager quoteManager, ISyncManager syncManager)
        {
            _quoteManager = quoteManager;

            _syncManager = syncManager;

            SyncCommand = new CustomCommand(async () => await ExecuteSyncCommand());
        }

        protected override Task OnInitializeAsync()
        {
            Invalidate();

            return Task.FromResult(false);
        }

        /// <summary>
        /// Recomputes every shown value from the quote manager on each call. The properties have
        /// plain setters, so the explicit notifications at the end are what update bindings.
        /// </summary>
        public void Invalidate()
        {
            var totalHoursAndCostPrices = _quoteManager.GetTotalHoursAndCostPricesByQuote(Context.QuoteId);
            var totalMaterialPrices = _quoteManager.GetTotalMaterialPricesByQuote(Context.QuoteId);
            var totalprices = totalHoursAndCostPrices + totalMaterialPrices;
            var hasEntriesWithoutPrice = _quoteManager.HasEntriesWithoutPrice(Context.QuoteId);

            // The sync button shows only when some entry has no price.
            IsSyncButtonVisible = hasEntriesWithoutPrice;
            // When any entry lacks a price, the no-unsynced wording is used whatever the unsynced
            // hours. The has-unsynced wording needs both no missing prices and unsynced hours and
            // costs; the material line follows the same rule.
            HoursInfo = !hasEntriesWithoutPrice && _quoteManager.HasUnsyncedHoursAndCotsQuote(Context.QuoteId) ? string.Format(Resx.SharedStrings.QuoteListInfoBar_HasUnsycedHours, totalHoursAndCostPrices) : string.Format(Resx.SharedStrings.QuoteListInfoBar_NoUnsycedHours, totalHoursAndCostPrices);
            MaterialInfo = !hasEntriesWithoutPrice && _quoteManager.HasUnsyncedMaterialQuote(Context.QuoteId) ? string.Format(Resx.SharedStrings.QuoteListInfoBar_HasUnsycedMaterials, totalMaterialPrices) : string.Format(Resx.SharedStrings.QuoteListInfoBar_NoUnsycedMaterials, totalMaterialPrices);

            
            // The total switches its wording on missing prices alone, and its amount is the sum of
            // the two totals.
            TotalInfo = hasEntriesWithoutPrice ? string.Format(Resx.SharedStrings.QuoteListInfoBar_HasUnsycedTotal, totalprices) : string.Format(Resx.SharedStrings.QuoteListInfoBar_NoUnsycedTotal, totalprices);

            OnPropertyChanged(nameof(HoursInfo));
            OnPropertyChanged(nameof(MaterialInfo));
            OnPropertyChanged(nameof(TotalInfo));
            OnPropertyChanged(nameof(IsSyncButtonVisible));
        }
        private async Task ExecuteSyncCommand()
        {
            IsBusy = true;
            await _syncManager.UpdatePrices();

            // Re-running initialization calls Invalidate, so the bar shows the updated prices
            // before the callback runs.
            await OnInitializeAsync();

            if (Context.AfterSyncCallback != null)
            {
                await Context.AfterSyncCallback();
            }

            IsBusy = false;
        }

        public class NavigationData
        {

            public int QuoteId { get; }


            /// <summary>
            /// Optional; null means nothing runs after a sync.
            /// </summary>
            public Func<Task> AfterSyncCallback { get; }

            public NavigationData(int quoteId, Func<Task> afterSyncCallback = null)
            {
                QuoteId = quoteId;
                AfterSyncCallback = afterSyncCallback;
            }
        }
    }
}
