/*
 * Wizard step that edits the wizard's work location through an address-location child view model.
 * Initialization hands the child the WorkLocation from the wizard context, and SaveDataToContext
 * copies the edited fields back onto that same object.
 */
using System.Threading.Tasks;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Wizards.CustomerWizard.Steps
{
    public class CustomerWizardWorkLocationStepViewModel : WizardStepViewModel<CustomerWizardController>
    {
        public AddressLocationUserControlViewModel AddressLocationUc { get; }

        public CustomerWizardWorkLocationStepViewModel(AddressLocationUserControlViewModel addressLocationUcViewModel)
        {
            AddressLocationUc = addressLocationUcViewModel;
            // Keeps the step's IsValid in step with the child's, so the step's validity follows
            // the address form.
            AddressLocationUc.SubscribeValidityChange(() => IsValid = AddressLocationUc.IsValid);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Runs after base initialization, because it reads Context, which the controller-bound
            // base supplies.
            await InitializeChildAsync(
                AddressLocationUc,
                new AddressLocationUserControlParams(Context.WizardContext.WorkLocation, true));
        }

        public override void SaveDataToContext()
        {
            var wl = Context.WizardContext.WorkLocation;

            wl.Name = AddressLocationUc.Name;
            wl.Address = AddressLocationUc.Address;
            wl.Address2 = AddressLocationUc.Address2;
            // Postcode is a wrapped value, so its Value is what gets stored.
            wl.Postcode = AddressLocationUc.Postcode.Value;
            wl.Street = AddressLocationUc.Street;
            wl.Country = AddressLocationUc.SelectedCountry;
            wl.Town = AddressLocationUc.Town;
            wl.Address3 = AddressLocationUc.Address3;
            wl.Address4 = AddressLocationUc.Address4;
        }
    }
}
