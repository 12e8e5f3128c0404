/*
 * Runs the checks that come before a quote's summary report opens, shared by the print and accept
 * actions. OpenReportScreenAsync offers a price update when entries lack prices. It stops on a
 * sync failure, when accept mode still finds missing prices, or when the quote requirements check
 * fails. When asked to, it compares the quote price against the configured limit, and on
 * confirmation ApproveQuote stores a Pending report and starts an upload sync. Otherwise it
 * records the quote as last used and opens the report.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Shared;
using NorbeVio.Sync;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.QuoteList
{
    class QuoteSharedUI
    {
        #region Actions

        public static async Task OpenReportScreenAsync(int quoteId, bool acceptMode,
            IQuoteOrderManager quoteOrderManager, ISyncManager syncManager, 
            ContentViewModel viewModel, IDialogService dialogService, ISettingsManager settingsManager,
            bool checkQuotePriceLimit, QuoteSummaryReportViewModel quoteSummaryReportViewModel)
        {
            if (quoteOrderManager.HasEntriesWithoutPrice(quoteId))
            {
                // If the user answers No, the flow goes on with prices still missing.
                if (await viewModel.Dialog.ShowMessage(SharedStrings.QuoteList_UpdateEntriesQuestion, null, SharedStrings.Yes, SharedStrings.No))
                {
                    viewModel.IsBusy = true;
                    var syncResult = await syncManager.UpdatePrices();
                    viewModel.IsBusy = false;
                    // Any result other than Success shows a toast and ends the flow before the
                    // report opens.
                    if (!syncResult.GetSyncResultCode().Equals(SyncResultEnum.Success))
                    {
                        await viewModel.Dialog.ShowToast(SharedStrings.Sync_ErrorWhileSync);
                        return;
                    }
                }
            }

            //If its on accept mode abort if still has entries without price
            if (acceptMode &&
                quoteOrderManager.HasEntriesWithoutPrice(quoteId))
            {
                return;
            }

            if (! await quoteOrderManager.CheckQuoteRequirementsBeforeAccept(quoteId, dialogService))
            {
                return;
            }

            // With a limit of 1000 and a quote price of 1200, the user must confirm. Cancel or OK,
            // the report screen is not opened by this path.
            if (checkQuotePriceLimit && settingsManager.GetSettings().QuotePriceLimit < quoteOrderManager.GetQuotePrice(quoteId))
            {
                if (await dialogService.ShowMessage(SharedStrings.QuoteList_OverMaximumQuestion, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel))
                {
                    await ApproveQuote(quoteId, viewModel, quoteOrderManager, quoteSummaryReportViewModel);
                }

                return;
            }

            // The quote is stored as last used only on the path that opens the report.
            var settings = settingsManager.GetSettingsLocal();
            settings.LastUsedQuote = quoteId;
            settingsManager.UpdateSettingsLocal(settings);

            await viewModel.Navigation.NavigateToAsync<QuoteSummaryReportViewModel, QuoteSummaryReportViewModel.NavigationData>(
                    new QuoteSummaryReportViewModel.NavigationData(quoteId, acceptMode, true), null, null);
        }

        /// <summary>
        /// Generates the report first so it can be saved with the Pending amount-limit status, then
        /// resets navigation to the upload sync screen.
        /// </summary>
        private static async Task ApproveQuote(int quoteId, ContentViewModel viewModel, IQuoteOrderManager quoteOrderManager, QuoteSummaryReportViewModel quoteSummaryReportViewModel)
        {
            var report = await quoteSummaryReportViewModel.GenerateQuoteReportAsync(quoteId);
            quoteOrderManager.UpdateQuoteAmountLimitExceededStatus(quoteId, QuoteOrderAmountLimitExceededStatus.Pending, report);

            //Navigate to Sync directly
            await viewModel.Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
                new SyncViewModel.SyncParameters(SyncType.Upload));
        }

        #endregion
    }
}
