/*
 * Edits the info of one quote order through a child control view model and saves it. Validity
 * flows from the child's IsValidChanged into this view model's IsValid and then into Submit's
 * can-execute state. On submit, the order is loaded by the context's quote id, the child writes
 * its edits into a copy of the order's info, and the order is updated, saved, and left via back
 * navigation. When a groupings screen returns a result, the matching grouping list on the order is
 * replaced and saved, and the result is forwarded to the child.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuoteInfo
{
    public class QuoteInfoViewModel : ContentViewModel<QuoteInfoUserControlViewModel.NavigationData>, IAcceptsResult<QuoteInfoGroupings.QuoteInfoGroupingsViewModel.ScreenResult>
    {
        #region Managers

        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        #endregion

        #region Properties

        public QuoteInfoUserControlViewModel QuoteInfoUc { get; }

        public ICommand SubmitCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        #endregion

        #region Constructor

        public QuoteInfoViewModel(
            ITerminologyManager terminologyManager,
            IQuoteOrderManager quoteOrderManager,
            ICategoryManager categoryManager,
            IQuoteManager quoteManager,
            NorbeVio.Sync.SyncManager syncManager)
        {
            _quoteOrderManager = quoteOrderManager;
            QuoteInfoUc = new QuoteInfoUserControlViewModel(terminologyManager, quoteOrderManager, categoryManager, quoteManager, syncManager);

            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            SubmitCommand = new CustomCommand(async () => await SubmitCommandHandler(), () => IsValid);

            // Mirror the child's validity, which in turn raises Submit's can-execute refresh
            // below; without that handler the button keeps a stale enabled state.
            QuoteInfoUc.IsValidChanged += (s, a) => EvaluateIsValid();
            IsValidChanged += (s, a) => SubmitCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Command Handlers

        private async Task SubmitCommandHandler()
        {
            // Repeats the can-execute check so an invocation through a stale command state still
            // does nothing when invalid.
            if (!IsValid) return;

            IsBusy = true;

            var quoteOrder = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);

            // The info comes from the stored order, so fields the child does not set keep their
            // saved values; it must be written back through UpdateInfo before saving.
            var updatedQuoteInfo = quoteOrder.GetInfo();
            QuoteInfoUc.SaveToQuoteInfo(updatedQuoteInfo);

            quoteOrder.UpdateInfo(updatedQuoteInfo);

            _quoteOrderManager.SaveQuoteOrderModel(quoteOrder);

            await Navigation.NavigateBackAsync();
        }

        #endregion

        #region Overrides

        protected override async Task OnInitializeAsync()
        {            
            // The child gets the same navigation data, so its quote id matches the one used on
            // submit.
            await InitializeChildAsync(QuoteInfoUc, Context);
        }

        #endregion

        #region Private Methods

        private void EvaluateIsValid()
        {
            IsValid = QuoteInfoUc.IsValid;
        }

        public Task ReactivateAsync(QuoteInfoGroupings.QuoteInfoGroupingsViewModel.ScreenResult result)
        {
            if (result != null)
            {
                var quoteOrder = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);
                
                // A grouping value outside these three cases changes no list, but the order is
                // still saved and the result still forwarded.
                switch (result.Grouping)
                {
                    case QuoteOrderGrouping.Grouping1:
                        quoteOrder.Grouping1List = result.GroupingItems;
                        break;
                    case QuoteOrderGrouping.Grouping2:
                        quoteOrder.Grouping2List = result.GroupingItems;
                        break;
                    case QuoteOrderGrouping.Grouping3:
                        quoteOrder.Grouping3List = result.GroupingItems;
                        break;
                }

                _quoteOrderManager.SaveQuoteOrderModel(quoteOrder);

                QuoteInfoUc.HandleQuoteInfoGroupingsScreenResult(result);
            }

            // All work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        #endregion
    }
}
