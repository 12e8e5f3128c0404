/*
 * Drives a wizard step that edits a customer's main details through a child user-control view
 * model. On initialization it picks the title by edit mode and hands the wizard context's main
 * info to the child. The child's validity is copied into the step's IsValid whenever it changes.
 * SaveDataToContext writes the child's values back into that same main info object. A discard
 * command asks the user to confirm before the context discards the customer.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.CustomerInfo;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Wizards.CustomerWizard.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    public class CustomerWizardMainStepViewModel : WizardStepViewModel<CustomerWizardController>
    {
        public CustomerMainUserControlViewModel CustomerMainUc { get; }

        public ICommand DiscardCustomerCommand { get; }

        public CustomerWizardMainStepViewModel(CustomerMainUserControlViewModel customerMainUc)
        {
            CustomerMainUc = customerMainUc;

            // Re-reads the child's IsValid on each validity change, so the step's IsValid follows
            // the child's.
            CustomerMainUc.SubscribeValidityChange(() =>
            {
                IsValid = CustomerMainUc.IsValid;
            });

            DiscardCustomerCommand = new CustomCommand(async () => await DiscardCustomerCommandHandler());
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            var mainInfo = Context.WizardContext.MainInfo;

            Title = Context.WizardContext.IsEditMode ?
                SharedStrings.OrderWizardCustomerStep_EditCustomerTitle : SharedStrings.OrderWizardCustomerStep_Title;

            await InitializeChildAsync(CustomerMainUc, new CustomerMainUserControlParams(mainInfo));
        }

        async Task DiscardCustomerCommandHandler()
        {
            // The customer is discarded only when the user answers Yes.
            if (await Dialog.ShowMessage(SharedStrings.CustomerWizard_MainStepDiscardConfirm, null, SharedStrings.Yes,
                SharedStrings.No))
            {
                await Context.DiscardCustomer();
            }
        }

        public override void SaveDataToContext()
        {
            var mainInfo = Context.WizardContext.MainInfo;

            mainInfo.BusinessCustomer = CustomerMainUc.IsBusinessCustomer;
            // Business customers store a name and company number, and other customers store a
            // first and last name. The fields of the unused kind keep whatever values they already
            // had.
            if (mainInfo.BusinessCustomer)
            {
                mainInfo.CustomerName = CustomerMainUc.Name.Value;
                mainInfo.CompanyNumber = CustomerMainUc.Company;
            }
            else
            {
                mainInfo.FirstName = CustomerMainUc.FirstName;
                mainInfo.LastName = CustomerMainUc.LastName;
            }

            mainInfo.CustomerEmail = CustomerMainUc.Email;
        }
    }
}
