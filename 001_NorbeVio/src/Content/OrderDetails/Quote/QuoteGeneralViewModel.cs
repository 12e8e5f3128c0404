/*
 * Drives the general-details page of a quote. It loads the quote order and shows it in the shared
 * general user control in quote mode. On save it copies the control's fields straight onto the
 * loaded quote and persists it.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.OrderDetails.Base;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace NorbeVio.Content.OrderDetails.Quote
{
    public class QuoteGeneralViewModel : GeneralViewModelBase
    {
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        private QuoteOrderModel _quoteOrder;

        public QuoteGeneralViewModel(IQuoteOrderManager quoteOrderManager, IEventNotificationService eventNotificationService, GeneralUserControlViewModel childViewModel) :
            base(eventNotificationService, childViewModel)
        {
            _quoteOrderManager = quoteOrderManager;
        }

        protected override async Task OnInitializeAsync()
        {
            // The loaded object is the one edited and saved later; unlike the order page, no fresh
            // copy is fetched on save.
            _quoteOrder = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);

            GeneralUserControl.OrderGeneralMode = GeneralModeType.QuoteMode;

            await InitializeChildAsync<GeneralUserControlViewModel, GeneralUserControlViewModel.NavigationData>(GeneralUserControl, new GeneralUserControlViewModel.NavigationData(_quoteOrder));
        }

        protected override async Task SaveAsync()
        {
            if (IsValid)
            {
                IsBusy = true;

                _quoteOrder.Name = GeneralUserControl.OrderName;
                _quoteOrder.CustomerReference = GeneralUserControl.CustomerReference;
                _quoteOrder.Requisition = GeneralUserControl.Requisition;
                _quoteOrder.MainOrder = GeneralUserControl.MainOrder;
                _quoteOrder.PlannedStartDate = GeneralUserControl.StartDate;
                _quoteOrder.PlannedFinishDate = GeneralUserControl.FinishDate;
                // With no official in charge selected, the responsible employee id becomes 0.
                _quoteOrder.ResponsibleEmployeeId = GeneralUserControl.SelectedOfficialInCharge?.Id ?? 0;

                _quoteOrderManager.SaveQuoteOrderModel(_quoteOrder);

                IsBusy = false;
            }

            // Navigation back happens whether or not the page is valid; an invalid page is simply
            // left unsaved.
            await Navigation.NavigateBackAsync();
        }
    }

}
