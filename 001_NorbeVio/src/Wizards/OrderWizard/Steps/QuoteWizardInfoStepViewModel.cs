/*
 * Wizard step for quote details: it builds its own quote info control, fills it with contact
 * details and the order category from the wizard context, and on save writes the control's data
 * into the context's QuoteInfo. IsValid mirrors the control through a subscription and is also set
 * once after initialization.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Exceptions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.QuoteInfo;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Sync;
using Microsoft.AppCenter.Crashes;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    public class QuoteWizardInfoStepViewModel : WizardStepViewModel<OrderWizardController>
    {
        public QuoteInfoUserControlViewModel QuoteInfoUc { get; }

        public QuoteWizardInfoStepViewModel(ITerminologyManager terminologyManager, IQuoteOrderManager quoteOrderManager,
            ICategoryManager categoryManager, IQuoteManager quoteManager, SyncManager syncManager)
        {
            QuoteInfoUc = new QuoteInfoUserControlViewModel(terminologyManager, quoteOrderManager, categoryManager, quoteManager, syncManager);
            QuoteInfoUc.SubscribeValidityChange(() => IsValid = QuoteInfoUc.IsValid);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Contact fields come from the selected contact when there is one, else from the
            // customer, which must then be non-null. Name falls back to CustomerName when empty,
            // and phone to Mobile when Telephone is empty: a contact with an empty Telephone and
            // Mobile "0700" gives phone "0700". Email is taken as it is, even if empty.
            var navigationData = new QuoteInfoUserControlViewModel.NavigationData(QuoteInfoMode.WizardMode)
            {
                CustomerContactName = Context.WizardContext.SelectedContact != null? string.IsNullOrEmpty(Context.WizardContext.SelectedContact.Name) ? Context.WizardContext.SelectedContact.CustomerName : Context.WizardContext.SelectedContact.Name : Context.WizardContext.Customer.ContactName,
                CustomerContactEmail = Context.WizardContext.SelectedContact != null ? Context.WizardContext.SelectedContact.Email : Context.WizardContext.Customer.ContactEmail,
                CustomerContactPhone = Context.WizardContext.SelectedContact != null ? (string.IsNullOrEmpty(Context.WizardContext.SelectedContact.Telephone) ? Context.WizardContext.SelectedContact.Mobile : Context.WizardContext.SelectedContact.Telephone) : Context.WizardContext.Customer.ContactPhone,
                SelectedCategoryId = Context.WizardContext.Order.OrderCategory,
            };

            await InitializeChildAsync<QuoteInfoUserControlViewModel, QuoteInfoUserControlViewModel.NavigationData>(this.QuoteInfoUc, navigationData);
            // Reads the control's validity directly after initialization, independent of whether a
            // change notification was raised.
            IsValid = QuoteInfoUc.IsValid;
        }

        public override void SaveDataToContext()
        {
            // Fills the QuoteInfo object already held by the context; no new object is created
            // here.
            QuoteInfoUc.SaveToQuoteInfo(Context.WizardContext.QuoteInfo);
        }
    }
}
