/*
 * Wizard step for the order's work location: it hosts an address control, seeds it from the wizard
 * context when opened, and copies the control's fields back into the context on save. The step's
 * IsValid follows the child control's validity through a subscription set up in the constructor.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Customers;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.GoogleMaps;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    public class OrderWizardWorkLocationStepViewModel : WizardStepViewModel<OrderWizardController>
    {
        public AddressLocationUserControlViewModel AddressLocationUc { get; }

        public OrderWizardWorkLocationStepViewModel(AddressLocationUserControlViewModel addressLocationUcViewModel)
        {
            AddressLocationUc = addressLocationUcViewModel;
            // Each validity change in the address control is copied to this step, so the step's
            // validity stays in line with the form.
            AddressLocationUc.SubscribeValidityChange(() => IsValid = AddressLocationUc.IsValid);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            AddressModel locationData;
            // With no stored work location, an empty AddressModel seeds the control; that model is
            // not put into the context here.
            if (Context.WizardContext.WorkLocation != null)
            {
                locationData = Context.WizardContext.WorkLocation;
            }
            else
            {
                locationData = new AddressModel();
            }

            await InitializeChildAsync<AddressLocationUserControlViewModel, AddressLocationUserControlParams>(this.AddressLocationUc, new AddressLocationUserControlParams(locationData, true));
        }

        public override void SaveDataToContext()
        {
            // Creates the context's work location on the first save, so later saves update the
            // same object instead of replacing it.
            if (Context.WizardContext.WorkLocation == null)
            {
                Context.WizardContext.WorkLocation = new AddressModel();
            }

            var locationModel = Context.WizardContext.WorkLocation;
            locationModel.Name = AddressLocationUc.Name;
            locationModel.Address = AddressLocationUc.Address;
            locationModel.Street = AddressLocationUc.Street;
            locationModel.Address2 = AddressLocationUc.Address2;
            locationModel.Address3 = AddressLocationUc.Address3;
            locationModel.Postcode = AddressLocationUc.Postcode.Value;
            locationModel.Town = AddressLocationUc.Town;
            locationModel.Country = AddressLocationUc.SelectedCountry;
            locationModel.Address4 = AddressLocationUc.Address4;
        }
    }
}
