/*
 * Drives the wizard's address step. It hosts an address-entry control view model, mirrors that
 * control's validity as its own, and moves data between the control and the Address held in the
 * shared wizard context. When entered going forward, it may first offer to copy the work location
 * into the address before the control is initialised with it.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Content.AddressLocation;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    public class CustomerWizardAddressStepViewModel : WizardStepViewModel<CustomerWizardController>
    {        
        public AddressLocationUserControlViewModel AddressLocationUc { get; }     


        public CustomerWizardAddressStepViewModel(AddressLocationUserControlViewModel addressLocationUcViewModel)
        {
            AddressLocationUc = addressLocationUcViewModel;            
            // On every validity change the step's IsValid is set from the control, so the step
            // counts as valid only while the address control does.
            AddressLocationUc.SubscribeValidityChange(
                () => IsValid = AddressLocationUc.IsValid
            );
        }


        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The prompt shows only on forward navigation and only for customers whose flow has a
            // work-location step; going back skips it, so earlier address input is not offered for
            // replacement.
            if (Context.IsNavigatingForward() && !Context.WizardContext.IsSecondaryCustomer)
            {
                bool isCopy = await Dialog.ShowMessage(
                    SharedStrings.CustomerWizard_CopyAddressConfirm,
                    null,
                    SharedStrings.Yes, SharedStrings.No
                );

                // This has to happen before the child control is initialised below, so that the
                // control receives the copied model.
                if (isCopy)
                    Context.WizardContext.Address = Context.WizardContext.WorkLocation.Clone();
            }
            
            await InitializeChildAsync(
                AddressLocationUc,
                new AddressLocationUserControlParams(Context.WizardContext.Address, isMandatoryFields: true)
            );
        }


        /// <summary>
        /// Writes the control's current values back to the context Address; Postcode is read
        /// through its Value.
        /// </summary>
        public override void SaveDataToContext()
        {
            var model = Context.WizardContext.Address;

            model.Name = AddressLocationUc.Name;
            model.Address = AddressLocationUc.Address;
            model.Address2 = AddressLocationUc.Address2;                       
            model.Postcode = AddressLocationUc.Postcode.Value;
            model.Street = AddressLocationUc.Street;
            model.Country = AddressLocationUc.SelectedCountry;
            model.Town = AddressLocationUc.Town;

            model.Address3 = AddressLocationUc.Address3;
            model.Address4 = AddressLocationUc.Address4;
        }
    }
}
