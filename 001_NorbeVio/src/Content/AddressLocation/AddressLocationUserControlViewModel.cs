/*
 * View model for an address entry form with a country picker, a postcode and address and town
 * fields. When it is initialized, it builds the country picker and copies any supplied address
 * model into the fields. Its IsValid flag is updated from two sources: changes to the postcode's
 * validity, and changes to the Address or Town property. In both cases it combines the postcode
 * rule with the optional mandatory-field check. Whether extra address lines are shown depends on a
 * flag in the settings rights.
 */
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Validation;
using NorbeVio.Shared;
using Newtonsoft.Json;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.AddressLocation
{
    public class AddressLocationUserControlViewModel : ContentViewModel<AddressLocationUserControlParams>
    {
        #region Fields

        /// <summary>
        /// These injected services are marked to be skipped when the view model is serialized with
        /// Newtonsoft.Json.
        /// </summary>
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly ICountryManager _countryManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        private CountryPickerViewModel _countryPickerViewModel;
        private string _name;
        private string _town;
        private string _address4;
        private string _address3;
        private string _address2;
        private string _street;
        private string _address;

        #endregion

        #region Properties

        public CountryPickerViewModel CountryPickerViewModel
        {
            get => _countryPickerViewModel;
            private set => SetField(ref _countryPickerViewModel, value);
        }

        /// <summary>
        /// Returns null until OnInitializeAsync has created the picker.
        /// </summary>
        public Bll.Models.Country SelectedCountry => CountryPickerViewModel?.SelectedCountry;

        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }


        public string Town
        {
            get => _town;
            set => SetField(ref _town, value);
        }


        public Validatable<string> Postcode { get; }


        public string Address4
        {
            get => _address4;
            set => SetField(ref _address4, value);
        }


        public string Address3
        {
            get => _address3;
            set => SetField(ref _address3, value);
        }


        public string Address2
        {
            get => _address2;
            set => SetField(ref _address2, value);
        }


        public string Street
        {
            get => _street;
            set => SetField(ref _street, value);
        }


        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        /// <summary>
        /// True unless the caller made the fields mandatory and the address line or the town is
        /// blank.
        /// </summary>
        private bool MandatoryFieldsAreFilled => Context?.IsMandatoryFields != true || !string.IsNullOrEmpty(Address) && !string.IsNullOrEmpty(Town);

        /// <summary>
        /// This property has no backing field, so it raises no change notice by itself.
        /// OnInitializeAsync raises the notice once, and the property reads the settings again on
        /// each access.
        /// </summary>
        public bool MultipleAdressLinesAreVisible => _settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.MultipleAdressLines);


        #endregion

        #region Constructor

        public AddressLocationUserControlViewModel(ISettingsManager settingsManager, ICountryManager countryManager, ISharedPreferences sharedPreferences)
        {
            _countryManager = countryManager;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;

            // The postcode is always validated; the rule fails on null or empty. The other
            // address fields may be left blank unless the caller makes them mandatory.
            Postcode = new Validatable<string>().AddRule(new IsNotNullOrEmptyRule<string>());

            // The view model's validity follows the postcode and the mandatory fields, updated
            // each time one of them changes rather than computed on demand.
            Postcode.SubscribeValidityChange(() => { IsValid = Postcode.IsValid && MandatoryFieldsAreFilled; });
            // Only Address and Town are checked here because they are the only properties
            // MandatoryFieldsAreFilled reads. Changes to the other address lines cannot change
            // validity.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Address) || args.PropertyName == nameof(Town))
                {
                    // For example, suppose the fields are mandatory, Address is "x" and Town is
                    // empty. MandatoryFieldsAreFilled is then false, so IsValid is false even when
                    // the postcode passes.
                    IsValid = Postcode.IsValid && MandatoryFieldsAreFilled;
                }
            };
        }

        #endregion

        #region ContentPageViewModel

        protected override Task OnInitializeAsync()
        {
            // The picker is created here rather than in the constructor because it needs Context,
            // which supplies the enabled state.
            CountryPickerViewModel = new CountryPickerViewModel(_countryManager, _sharedPreferences)
            {
                IsEnabled = Context.IsEnabled
            };

            // Passes the model's country, or null when there is no model.
            CountryPickerViewModel.SetupCountryPicker(Context.Model?.Country);

            if (Context.Model != null)
            {
                SetupFromModel();
            }
            // Set explicitly so that IsValid reflects the starting values even when no model was
            // supplied and no field has changed.
            IsValid = Postcode.IsValid && MandatoryFieldsAreFilled;

            OnPropertyChanged(nameof(MultipleAdressLinesAreVisible));

            // The work is synchronous, so the method returns an already completed task.
            return Task.FromResult(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requires Context.Model to be non-null, which the caller checks. The postcode goes
        /// through Postcode.Value so that its validation rule applies. Setting Address and Town
        /// raises PropertyChanged, which re-runs the validity check.
        /// </summary>
        private void SetupFromModel()
        {
            AddressLocationModel model = Context.Model;

            Name = model.Name;
            Address = model.Address;
            Address2 = model.Address2;
            Address3 = model.Address3;
            Address4 = model.Address4;
            Postcode.Value = model.Postcode;
            Street = model.Street;
            Town = model.Town;
        }

        #endregion
    }
}
