/*
 * Runs a multi-step wizard that creates or edits a customer and hands the result back to the
 * screen that opened it. Either run method builds a fresh CustomerWizardContext, which the step
 * view models read and write through Context.WizardContext. It then builds the step list and
 * navigates to its first entry. OnNavigateToStep turns each step type into a navigation call that
 * passes this controller along. Save assembles a new Customer from the context, while discard and
 * cancel return either no customer or the one given for editing, each wrapped in a ScreenResult.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Wizards.CustomerWizard.Steps;
using NorbeVio.Wizards.CustomerWizard.Models;
using NorbeVio.Content.AddressLocation;

namespace NorbeVio.Wizards.CustomerWizard
{
    public class CustomerWizardController : WizardControllerBase
    {
        /// <summary>
        /// Customer handed to the edit flow and assigned nowhere else; OnCancel returns it as it
        /// was received.
        /// </summary>
        private Customer _initialCustomer;

        /// <summary>
        /// State shared by the steps for one run. Each run method replaces it, and it must be set
        /// before OnUpdateCurrentFlow, which reads IsSecondaryCustomer from it.
        /// </summary>
        public CustomerWizardContext WizardContext { get; set; }

        public CustomerWizardController(INavigationService navigationService, ContentViewModel wizardOwner)
            : base(navigationService, wizardOwner)
        {
        }


        /// <summary>
        /// Steps run in this order: main info, work location, address, contact.
        /// </summary>
        protected override void OnUpdateCurrentFlow()
        {
            base.CurrentFlow = new ObservableCollection<Type>
            {
                typeof(CustomerWizardMainStepViewModel),
                typeof(CustomerWizardWorkLocationStepViewModel),
                typeof(CustomerWizardAddressStepViewModel),
                typeof(CustomerWizardContactStepViewModel)
            };

            // Secondary customers skip the work-location step, which leaves three steps: main,
            // address, contact.
            if (WizardContext.IsSecondaryCustomer)
                base.CurrentFlow.Remove(typeof(CustomerWizardWorkLocationStepViewModel));
        }


        /// <summary>
        /// Starts from an empty context, so the steps open blank; the flag decides whether the
        /// work-location step is included.
        /// </summary>
        public async Task RunWizardNewCustomerFlow(bool isSecondaryCustomer)
        {
            WizardContext = new CustomerWizardContext();
            WizardContext.IsSecondaryCustomer = isSecondaryCustomer;

            OnUpdateCurrentFlow();            
            await NavigateToStep(CurrentFlow.First());
        }


        /// <summary>
        /// Loads an existing customer into a new context, field by field, so the steps open
        /// prefilled. The Customer object itself is only read, never written.
        /// </summary>
        public async Task RunWizardEditCustomerFlow(Customer wizardCustomerModel, bool isSecondaryCustomer = false)
        {
            WizardContext = new CustomerWizardContext();
            WizardContext.IsEditMode = true;
            WizardContext.IsSecondaryCustomer = isSecondaryCustomer;

            _initialCustomer = wizardCustomerModel;

            var customerModel = WizardContext.MainInfo;
            customerModel.BusinessCustomer = _initialCustomer.IsBusinessCustomer;
            customerModel.CustomerName = _initialCustomer.CustomerName;
            customerModel.CompanyNumber = _initialCustomer.CompanyNumber;
            customerModel.CustomerEmail = _initialCustomer.CustomerEmail;
            customerModel.FirstName = _initialCustomer.FirstName;
            customerModel.LastName = _initialCustomer.LastName;

            AddressLocationModel locationModel = WizardContext.WorkLocation;
            // The first address flagged as a work location fills WorkLocation; if there is none,
            // WorkLocation keeps whatever the new context gave it.
            var workAddress = wizardCustomerModel.Addresses.FirstOrDefault(model => model.IsWorkLocation);            
            if (workAddress != null)
            {
                locationModel.Name = workAddress.Name;
                locationModel.Address = workAddress.Address;
                locationModel.Address2 = workAddress.Address2;
                locationModel.Address3 = workAddress.Address3;
                locationModel.Address4 = workAddress.Address4;
                locationModel.Country = workAddress.Country;
                locationModel.Postcode = workAddress.Postcode;
                locationModel.Street = workAddress.Street;
                locationModel.Town = workAddress.Town;              
            }


            locationModel = WizardContext.Address;
            // Example: addresses [work, home] put work into WorkLocation above and home into
            // Address here; with two non-work addresses, only the first is used.
            var customerAddress = wizardCustomerModel.Addresses.FirstOrDefault(model => !model.IsWorkLocation);
            if (customerAddress != null)
            {
                locationModel.Name = customerAddress.Name;
                locationModel.Address = customerAddress.Address;
                locationModel.Address2 = customerAddress.Address2;
                locationModel.Address3 = customerAddress.Address3;
                locationModel.Address4 = customerAddress.Address4;
                locationModel.Country = customerAddress.Country;
                locationModel.Postcode = customerAddress.Postcode;
                locationModel.Street = customerAddress.Street;
                locationModel.Town = customerAddress.Town;
            }

            // Contact details come from the customer's flat contact fields, not from its Contacts
            // list; Phone1 takes the phone and Phone2 the mobile.
            var contactModel = WizardContext.Contact;
            contactModel.Name = _initialCustomer.ContactName;
            contactModel.Email = _initialCustomer.ContactEmail;
            contactModel.Phone1 = _initialCustomer.ContactPhone;
            contactModel.Phone2 = _initialCustomer.ContactMobile;

            // The flow is built only after the context and its secondary flag are set, because
            // OnUpdateCurrentFlow reads them.
            OnUpdateCurrentFlow();
            await NavigateToStep(CurrentFlow.First());
        }


        /// <summary>
        /// Each known step type navigates to its own view model and passes this controller as the
        /// parameter; any other type does nothing.
        /// </summary>
        protected override async Task OnNavigateToStep(Type stepType)
        {
            if (stepType == typeof(CustomerWizardMainStepViewModel))
            {
                await NavigationService.NavigateToAsync<CustomerWizardMainStepViewModel, CustomerWizardController>(this);
                return;
            }

            if (stepType == typeof(CustomerWizardWorkLocationStepViewModel))
            {
                await NavigationService.NavigateToAsync<CustomerWizardWorkLocationStepViewModel, CustomerWizardController>(this);
                return;
            }

            if (stepType == typeof(CustomerWizardAddressStepViewModel))
            {
                await NavigationService.NavigateToAsync<CustomerWizardAddressStepViewModel, CustomerWizardController>(this);
                return;
            }

            if (stepType == typeof(CustomerWizardContactStepViewModel))
            {
                await NavigationService.NavigateToAsync<CustomerWizardContactStepViewModel, CustomerWizardController>(this);
                return;
            }
        }


        /// <summary>
        /// Value passed back to the opener. Customer is null after a discard, and
        /// IsSecondaryCustomer echoes the flag the wizard ran with.
        /// </summary>
        public class ScreenResult
        {
            public Customer Customer { get; }
            public bool IsSecondaryCustomer { get; }


            public ScreenResult(Customer customer, bool isSecondaryCustomer)
            {
                Customer = customer;
                IsSecondaryCustomer = isSecondaryCustomer;
            }
        }


        /// <summary>
        /// Builds a new Customer instead of changing the one given to the edit flow; does nothing
        /// if no run has set WizardContext.
        /// </summary>
        protected override async Task OnSave()
        {
            if (WizardContext != null)
            {
                var customer = new Customer
                {
                    Addresses = new List<AddressModel>()
                };

                var customerModel = WizardContext.MainInfo;
                customer.IsBusinessCustomer = customerModel.BusinessCustomer;
                customer.CustomerName = customerModel.CustomerName;
                customer.CompanyNumber = customerModel.CompanyNumber;
                customer.CustomerEmail = customerModel.CustomerEmail;
                customer.FirstName = customerModel.FirstName;
                customer.LastName = customerModel.LastName;

                var contactModel = WizardContext.Contact;                
                customer.ContactName = contactModel.Name;
                customer.ContactEmail = contactModel.Email;
                customer.ContactPhone = contactModel.Phone1;
                customer.ContactMobile = contactModel.Phone2;

                // The same contact is stored both in the flat fields above and as the single entry
                // of Contacts.
                customer.Contacts = new List<ContactModel>
                {
                    new ContactModel { Email = contactModel.Email, Name = contactModel.Name, Telephone = contactModel.Phone1, Mobile = contactModel.Phone2 }
                };

                var locationModel = WizardContext.WorkLocation;
                var addressModel = WizardContext.Address;

                // The non-work address is added first, then the work location with IsWorkLocation
                // set. Both are added even for a secondary customer, whose flow skipped the
                // work-location step, so its work entry holds whatever WorkLocation contained.
                customer.Addresses.Add(
                    new AddressModel() 
                    {
                        Name = addressModel.Name,
                        Postcode = addressModel.Postcode,
                        Street = addressModel.Street,
                        Town = addressModel.Town,
                        Country = addressModel.Country,
                        Address = addressModel.Address,
                        Address2 = addressModel.Address2,
                        Address3 = addressModel.Address3,
                        Address4 = addressModel.Address4,
                    }
                );

                customer.Addresses.Add(
                    new AddressModel()
                    {
                        IsWorkLocation = true,
                        Name = locationModel.Name,
                        Postcode = locationModel.Postcode,
                        Street = locationModel.Street,
                        Town = locationModel.Town,
                        Country = locationModel.Country,
                        Address = locationModel.Address,
                        Address2 = locationModel.Address2,
                        Address3 = locationModel.Address3,
                        Address4 = locationModel.Address4,
                    }
                );

                // Goes back to the first entry of the step history cast to ContentViewModel, which
                // is null if that entry is not one.
                await NavigationService.NavigateBackAsync(new ScreenResult(customer, WizardContext.IsSecondaryCustomer), GetWizardStepHistory().FirstOrDefault() as ContentViewModel);
            }            
        }


        public async Task DiscardCustomer()
        {
            // A null customer tells the opener that nothing from this run is kept.
            await NavigationService.NavigateBackAsync(new ScreenResult(null, WizardContext.IsSecondaryCustomer), GetWizardStepHistory().FirstOrDefault() as ContentViewModel);         
        }


        protected override async Task OnCancel()
        {
            // Returns the customer given to the edit flow unchanged, so the opener keeps its
            // earlier data.
            await NavigationService.NavigateBackAsync(new ScreenResult(_initialCustomer, WizardContext.IsSecondaryCustomer), GetWizardStepHistory().FirstOrDefault() as ContentViewModel);
        }
    }
}
