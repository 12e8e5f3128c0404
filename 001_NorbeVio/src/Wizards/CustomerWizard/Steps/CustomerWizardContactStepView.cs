/*
 * Pairs a compiled XAML stack layout with the wizard step view model for a customer's contact. On
 * initialization the step passes the wizard context's contact to a child contact view model; on
 * save it copies the child's values back onto that same contact object.
 */
using System;
using NorbeVio.Content.CustomerInfo;
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerWizardContactStepView : Xamarin.Forms.StackLayout
    {
        public CustomerWizardContactStepView()
        {
            InitializeComponent();
        }
    }

    public class CustomerWizardContactStepViewModel : WizardStepViewModel<CustomerWizardController>
    {
        public CustomerContactUserControlViewModel CustomerContactUCViewModel { get; }

        public CustomerWizardContactStepViewModel(CustomerContactUserControlViewModel customerContactUcViewModel)
        {
            CustomerContactUCViewModel = customerContactUcViewModel;
        }

        protected override async System.Threading.Tasks.Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The child is initialized only after the base step initialization finishes.
            await InitializeChildAsync(CustomerContactUCViewModel,
                new CustomerContactUserControlParams(Context.WizardContext.Contact));
        }

        public override void SaveDataToContext()
        {
            var contact = Context.WizardContext.Contact;

            contact.Name = CustomerContactUCViewModel.ContactName;
            contact.Email = CustomerContactUCViewModel.ContactEmail;
            contact.Phone1 = CustomerContactUCViewModel.ContactPhone;
            // Phone goes to Phone1 and mobile to Phone2; each assignment replaces the stored value
            // with whatever the child holds, empty values included.
            contact.Phone2 = CustomerContactUCViewModel.ContactMobile;
        }
    }
}
