/*
 * Second site-wizard step, where the user picks the customer and the site address that are saved
 * onto the wizard's installation model. Initialisation fills the fields from up to three sources:
 * the restored session, a preset parent customer, then a preset parent site. Each later source
 * overwrites the earlier ones. Picking a customer either copies its address or, when it has
 * several addresses, opens an address picker whose result comes back through the AddressModel
 * overload of ReactivateAsync. The step is valid only while a real customer is selected.
 * SaveDataToContext writes everything back and flags the step as saved for later restores.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Addresses;
using NorbeVio.Content.Addresses.AddressPicker;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Dal.Enums;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Wizards.EquipmentSite.Site.Steps
{
    /// <summary>
    /// Implements both result interfaces so the customer picker and the address picker can hand
    /// their selections back to this step.
    /// </summary>
    public class SiteWizardCustomerStepViewModel : WizardStepViewModel<SiteWizardController>,
        IAcceptsResult<AddressModel>, IAcceptsResult<CustomerPickerViewModel.ScreenResult>
    {
        /// <summary>
        /// Services are excluded from Newtonsoft.Json serialization of the view model.
        /// </summary>
        [JsonIgnore] private readonly IInstallationManager _installationManager;
        [JsonIgnore] private readonly ICountryManager _countryManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Placeholder customer shown as the localized "none" option. The validation rule compares
        /// against this exact instance through the customer comparer.
        /// </summary>
        private readonly Customer _noneCustomer;
        private string _name;
        private string _address;
        private string _streetNo;
        private string _address2;
        private string _address3;
        private string _postcode;
        private string _town;
        private string _address4;
        private CountryPickerViewModel _countryPickerViewModel;

        public SiteWizardCustomerStepViewModel(
            IInstallationManager installationManager,
            ICountryManager countryManager,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager)
        {
            _installationManager = installationManager;
            _countryManager = countryManager;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _noneCustomer = new Customer { CustomerName = LocalizedStrings.SharedStrings.Common_OptionNone };

            // The rule makes SelectedCustomer invalid while it holds the placeholder, and every
            // validity change copies the result into the step's IsValid.
            SelectedCustomer = new Validatable<Customer>()
                .AddRule(new IsNotSpecificValueRule<Customer>(_noneCustomer, new EquipmentWizardCustomerComparer()));
            SelectedCustomer.SubscribeValidityChange(EvaluateIsValid);

            // The command can only run while CustomerPickerIsEnabled is true. That flag is set
            // after construction, so OnInitializeAsync raises CanExecuteChanged at its end.
            SelectCustomerCommand = new CustomCommand(async () => await ExecuteSelectCustomerCommand(),
                () => CustomerPickerIsEnabled);
        }

        /// <summary>
        /// The order matters: the country picker must exist before the restore and preset methods
        /// set a country on it.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();
            // A preset parent customer locks the customer choice, so the picker command is
            // disabled.
            CustomerPickerIsEnabled = !Context.WizardContext.HasPresetCustomerParent;
            // Starts on the placeholder so the step is invalid until a customer is restored,
            // preset or picked.
            SelectedCustomer.Value = _noneCustomer;
            CountryPickerViewModel = new CountryPickerViewModel(_countryManager, _sharedPreferences);
            // The picker is set up with no country. A country is selected only if one of the
            // sources below supplies one.
            CountryPickerViewModel.SetupCountryPicker(null);
            // Later calls win: a preset parent site's address overwrites a preset customer's
            // address, which overwrites restored values.
            TryRestoreSession();
            TrySetAddressDetailsByCustomer();
            TrySetAddressDetailsByInstalation();
            OnPropertyChanged(nameof(MultipleAdressLinesAreVisible));
            SelectCustomerCommand.RaiseCanExecuteChanged();
            return Task.FromResult(false);
        }

        /// <summary>
        /// Only the address fields and country come from the parent site; the selected customer is
        /// left as it was.
        /// </summary>
        private void TrySetAddressDetailsByInstalation()
        {
            if (Context.WizardContext.HasPresetInstallationParent)
            {
                var installation = _installationManager.GetParentSite(Context.WizardContext.InstallationModel);
                if (installation != null)
                {
                    Name = installation.AddressName;
                    Address = installation.Address1;
                    StreetNo = installation.StreetNumber;
                    Address2 = installation.Address2;
                    Address3 = installation.Address3;
                    Postcode = installation.PostalNumber;
                    Town = installation.PostalPlace;
                    Address4 = installation.Address4;
                    CountryPickerViewModel?.SetSelectedCountryByAlpha2Code(installation.Country);
                }
            }
        }

        private void TrySetAddressDetailsByCustomer()
        {
            if (Context.WizardContext.HasPresetCustomerParent)
            {
                var customer = Context.WizardContext.InstallationModel.Customer;
                SetupAddressDetailsByCustomer(customer);
            }
        }

        /// <summary>
        /// Also replaces the selected customer, which re-runs validation through the subscribed
        /// rule.
        /// </summary>
        private void SetupAddressDetailsByCustomer(Customer customer)
        {
            SelectedCustomer.Value = customer;
            Name = customer.CustomerName;
            Address = customer.Address1;
            StreetNo = customer.Street;
            Address2 = customer.Address2;
            Address3 = customer.Address3;
            Postcode = customer.PostCode;
            Town = customer.Town;
            Address4 = customer.Address4;
            CountryPickerViewModel?.SetSelectedCountryByAlpha2Code(customer.CountryCode);
        }

        /// <summary>
        /// SecondStepSaved is set only by SaveDataToContext, so this restores the values from this
        /// step's own earlier save.
        /// </summary>
        private void TryRestoreSession()
        {
            if (Context.WizardContext.SecondStepSaved)
            {
                var installationModel = Context.WizardContext.InstallationModel;
                SelectedCustomer.Value = installationModel.Customer;
                Name = installationModel.AddressName;
                Address = installationModel.Address1;
                StreetNo = installationModel.StreetNumber;
                Address2 = installationModel.Address2;
                Address3 = installationModel.Address3;
                Postcode = installationModel.PostalNumber;
                Town = installationModel.PostalPlace;
                Address4 = installationModel.Address4;
                CountryPickerViewModel?.SetSelectedCountryByAlpha2Code(installationModel.Country);
            }
        }

        public ICommand SelectCustomerCommand { get; set; }

        /// <summary>
        /// The picker's result returns through ReactivateAsync(ScreenResult); the two flags are
        /// passed as they stand.
        /// </summary>
        private async Task ExecuteSelectCustomerCommand()
        {
            CustomerPickerViewModel.NavigationData navigationData = new CustomerPickerViewModel.NavigationData(true, false);
            await Navigation.NavigateToAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(navigationData);
        }

        /// <summary>
        /// The customer is selected right away in both branches. With more than one address, the
        /// address fields are filled later, from the address picker's result.
        /// </summary>
        public async Task ReactivateAsync(CustomerPickerViewModel.ScreenResult result)
        {
            var customer = result.Customer;
            SelectedCustomer.Value = customer;
            if (customer.Addresses.Count > 1)
            {
                // Passes the customer's own address list. The zero and false arguments are sent
                // unchanged.
                var navigationData = new AddressListViewModelBase.NavigationData(CustomerScreenMode.SelectAddress, customer.Id, 0, customer.Addresses, false);
                await Navigation.NavigateToAsync<AddressPickerViewModel, AddressListViewModelBase.NavigationData>(navigationData);
            }
            else
            {
                SetupAddressDetailsByCustomer(customer);
            }
        }

        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }

        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        public string StreetNo
        {
            get => _streetNo;
            set => SetField(ref _streetNo, value);
        }

        public string Address2
        {
            get => _address2;
            set => SetField(ref _address2, value);
        }

        public string Address3
        {
            get => _address3;
            set => SetField(ref _address3, value);
        }

        public string Postcode
        {
            get => _postcode;
            set => SetField(ref _postcode, value);
        }

        public string Town
        {
            get => _town;
            set => SetField(ref _town, value);
        }

        public string Address4
        {
            get => _address4;
            set => SetField(ref _address4, value);
        }

        public CountryPickerViewModel CountryPickerViewModel
        {
            get => _countryPickerViewModel;
            private set => SetField(ref _countryPickerViewModel, value);
        }

        /// <summary>
        /// Read from settings on every access. OnInitializeAsync raises its change notification
        /// once, since the settings do not notify.
        /// </summary>
        public bool MultipleAdressLinesAreVisible => _settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.MultipleAdressLines);

        public Validatable<Customer> SelectedCustomer { get; }
        public bool CustomerPickerIsEnabled { get; set; }

        /// <summary>
        /// Keeps the step's IsValid in line with the customer rule only. The address fields are not
        /// validated.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = SelectedCustomer.IsValid;
        }

        /// <summary>
        /// Copies the fields onto the shared installation model, which the controller later saves,
        /// and marks the step as saved so TryRestoreSession can reload it.
        /// </summary>
        public override void SaveDataToContext()
        {
            Context.WizardContext.InstallationModel.AddressName = Name;
            Context.WizardContext.InstallationModel.Address1 = Address;
            Context.WizardContext.InstallationModel.StreetNumber = StreetNo;
            Context.WizardContext.InstallationModel.Address2 = Address2;
            Context.WizardContext.InstallationModel.Address3 = Address3;
            Context.WizardContext.InstallationModel.PostalNumber = Postcode;
            Context.WizardContext.InstallationModel.PostalPlace = Town;
            Context.WizardContext.InstallationModel.Address4 = Address4;
            // Stores the country as its two-letter code, or null when no country is selected.
            Context.WizardContext.InstallationModel.Country = CountryPickerViewModel.SelectedCountry?.Alpha2;
            Context.WizardContext.InstallationModel.Customer = SelectedCustomer.Value;
            Context.WizardContext.SecondStepSaved = true;
        }

        /// <summary>
        /// Called with the address chosen in the address picker. It overwrites the address fields
        /// but not the selected customer.
        /// </summary>
        public Task ReactivateAsync(AddressModel selectedAddress)
        {
            Name = selectedAddress.Name;
            Address = selectedAddress.Address;
            StreetNo = selectedAddress.Street;
            Address2 = selectedAddress.Address2;
            Postcode = selectedAddress.Postcode;
            Town = selectedAddress.Town;
            CountryPickerViewModel?.SetSelectedCountryByAlpha2Code(selectedAddress.Country.Alpha2);
            // The third and fourth lines are copied only when multiple address lines are enabled.
            // Otherwise they keep their current values.
            if (MultipleAdressLinesAreVisible)
            {
                Address3 = selectedAddress.Address3;
                Address4 = selectedAddress.Address4;
            }
            return Task.FromResult(false);
        }
    }
}
