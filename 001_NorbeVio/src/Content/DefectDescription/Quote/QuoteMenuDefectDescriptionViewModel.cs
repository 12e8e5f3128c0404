/*
 * Edits the customer defect description of a quote order. Initialization loads the quote by the
 * context's quote id and copies its text into the editable field. Submitting writes the text back,
 * saves the model, marks the quote as changed and navigates back.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;

namespace NorbeVio.Content.DefectDescription.Quote
{
    public class QuoteMenuDefectDescriptionViewModel : DefectDescriptionViewModelBase
    {
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        /// <summary>
        /// Kept from initialization so that submit updates the same loaded instance. Submitting
        /// before initialization would dereference null.
        /// </summary>
        private QuoteOrderModel _model;

        public QuoteMenuDefectDescriptionViewModel(IQuoteOrderManager quoteOrderManager) { _quoteOrderManager = quoteOrderManager; }

        protected override Task OnInitializeAsync()
        {
            _model = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);

            DefectDescription = _model.CustomerDefectDescription;
            DefectDescriptionIsEnabled = true;
            OnPropertyChanged(nameof(DefectDescriptionIsEnabled));

            // All the work here is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        protected override async Task ExecuteSubmitCommand()
        {
            _model.CustomerDefectDescription = DefectDescription;
            _quoteOrderManager.SaveQuoteOrderModel(_model);
            _quoteOrderManager.MarkQuoteOrderAsChanged(_model.QuoteOrderId);

            await Navigation.NavigateBackAsync();
        }
    }
}
