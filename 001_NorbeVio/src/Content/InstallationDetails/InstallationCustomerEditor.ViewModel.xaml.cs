/*
 * Backs a screen that shows and edits an installation's customer name and site address.
 * OnInitializeAsync copies the navigation Context (model plus edit flag) into bindable properties.
 * On the way in, travel time is divided by 3600 and integer coordinates become nullable doubles.
 * The GPS command can overwrite the coordinates with the device position. OkCommand reverses those
 * conversions and navigates back with a CustomerDetailsResult, while CancelCommand navigates back
 * with nothing, so the caller only receives edits after OK.
 */
using NorbeVio.Controls.Form;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Shared;
using NorbeVio.Resource.LocalizedStrings;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services.Map;

namespace NorbeVio.Content.InstallationDetails
{
    public partial class InstallationCustomerEditor
    {
    }

    public class InstallationCustomerEditorViewModel : ContentViewModel<InstallationCustomerEditorViewModel.NavigationData>
    {
        /// <summary>
        /// These attributes keep the marked service fields out of Newtonsoft.Json serialization of
        /// the view model.
        /// </summary>
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ICountryManager _countryManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        private readonly IMapService _mapService;

        private bool _isInEditMode;
        public bool IsInEditMode
        {
            get => _isInEditMode;
            set => SetField(ref _isInEditMode, value);
        }

        /// <summary>
        /// Re-evaluated on every read and never announced through property change, so bindings and
        /// the country picker flags computed from it in OnInitializeAsync keep the value they saw
        /// at that time.
        /// </summary>
        public bool IsAllowChangeAdditionalInfo => IsInEditMode && _settingsManager.GetSettings().EditEquipmentRules_AllowChangeOtherInfo;

        private InstallationType _equipmentType;
        public InstallationType EquipmentType
        {
            get => _equipmentType;
            set => SetField(ref _equipmentType, value);
        }

        private string _customerName;
        public string CustomerName
        {
            get => _customerName;
            set => SetField(ref _customerName, value);
        }

        private string _workLocationName;
        public string WorkLocationName
        {
            get => _workLocationName;
            set => SetField(ref _workLocationName, value);
        }

        private string _address;
        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        private string _streetNumber;
        public string StreetNumber
        {
            get => _streetNumber;
            set => SetField(ref _streetNumber, value);
        }

        private string _address2;
        public string Address2
        {
            get => _address2;
            set => SetField(ref _address2, value);
        }

        private string _postalCode;
        public string PostalCode
        {
            get => _postalCode;
            set => SetField(ref _postalCode, value);
        }

        private string _town;
        public string Town
        {
            get => _town;
            set => SetField(ref _town, value);
        }

        private CountryPickerViewModel _countryPickerViewModel;
        public CountryPickerViewModel CountryPickerViewModel
        {
            get => _countryPickerViewModel;
            private set => SetField(ref _countryPickerViewModel, value);
        }

        private string _address3;
        public string Address3
        {
            get => _address3;
            set => SetField(ref _address3, value);
        }

        private string _address4;
        public string Address4
        {
            get => _address4;
            set => SetField(ref _address4, value);
        }

        private double? _latitude;
        public double? Latitude
        {
            get => _latitude;

            set
            {
                // LatitudeText is derived from this value, so its change is raised only when
                // SetField reports that the value actually changed.
                if (SetField(ref _latitude, value))
                    OnPropertyChanged(nameof(LatitudeText));
            }
        }

        /// <summary>
        /// Six fixed decimals in the current culture, or null when there is no position. For
        /// example, 59.9139 is shown as "59.913900".
        /// </summary>
        public string LatitudeText => Latitude?.ToString("0.000000");

        private double? _longitude;
        public double? Longitude
        {
            get => _longitude;
            set
            {
                // Same pattern as Latitude: LongitudeText is re-announced only on a real change.
                if (SetField(ref _longitude, value))
                    OnPropertyChanged(nameof(LongitudeText));
            }
        }

        public string LongitudeText => Longitude?.ToString("0.000000");
        
        private double _travelDistance;
        public double TravelDistance
        {
            get => _travelDistance;
            set => SetField(ref _travelDistance, value);
        }

        private double _estimatedTravelTime;
        public double EstimatedTravelTime
        {
            get => _estimatedTravelTime;
            set => SetField(ref _estimatedTravelTime, value);
        }

        /// <summary>
        /// Read from settings on every access, with no change notification.
        /// </summary>
        public bool IsAddress34On => _settingsManager.GetSettings().RettigheterFlags.UseAddress34;

        public CustomCommand GetGpsPositionCommand { get; }

        public CustomCommand CancelCommand { get; }

        public CustomCommand OkCommand { get; }

        public InstallationCustomerEditorViewModel(
            ISettingsManager settingsManager,
            IMapService mapService,
            ICountryManager countryManager,
            ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _mapService = mapService;
            _countryManager = countryManager;
            _sharedPreferences = sharedPreferences;

            GetGpsPositionCommand = new CustomCommand(OnGetGpsPosition);
            // Leaves without a result, so nothing edited here reaches the caller.
            CancelCommand = new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });
            OkCommand = new CustomCommand(OnOkCommandExecuted);
        }

        protected override Task OnInitializeAsync()
        {
            IsInEditMode = Context.IsInEditMode;
            EquipmentType = Context.Model.EquipmentType;
            // Builds the display name from the back-office id and the name. Id "1042" with name
            // "Main St" gives "1042 - Main St". With an empty id only the name is shown, and with
            // an empty name only the id.
            if (string.IsNullOrEmpty(Context.Model.Customer.BackofficeId))
                CustomerName = Context.Model.Customer.CustomerName;
            else if (string.IsNullOrEmpty(Context.Model.Customer.CustomerName))
                CustomerName = Context.Model.Customer.BackofficeId;
            else
                CustomerName = Context.Model.Customer.BackofficeId + " - " + Context.Model.Customer.CustomerName;
            // The picker can be edited only for Site installations when edits to other info are
            // allowed. It is shown for Site installations when editing is allowed or a country is
            // already stored.
            CountryPickerViewModel = new CountryPickerViewModel(_countryManager, _sharedPreferences)
            {
                IsEnabled = IsAllowChangeAdditionalInfo && EquipmentType == InstallationType.Site,
                IsVisible = (IsAllowChangeAdditionalInfo || !string.IsNullOrEmpty(Context.Model?.Country))
                            && EquipmentType == InstallationType.Site
            };

            // Seeds the picker with the stored two-letter code, which may be null or empty.
            CountryPickerViewModel.SetupCountryPicker(new Country { Alpha2 = Context.Model.Country });
            
            WorkLocationName = Context.Model.AddressName;
            Address = Context.Model.Address1;
            StreetNumber = Context.Model.StreetNumber;
            Address2 = Context.Model.Address2;
            PostalCode = Context.Model.PostalNumber;
            Town = Context.Model.PostalPlace;
            Address3 = Context.Model.Address3;
            Address4 = Context.Model.Address4;
            TravelDistance = Context.Model.TravelDistance;
            // Divides the stored value by 3600 and keeps it that way while editing. A stored 5400
            // becomes 1.5, and OK multiplies by 3600 again.
            EstimatedTravelTime = Convert.ToDouble(Context.Model.EstimatedTravelTime) / 3600;
            // A stored 0 means "no coordinate" and becomes null. Any other value goes through
            // CoordinatesHelper into a double.
            Latitude = Context?.Model?.Latitude == 0 ? (double?)null : CoordinatesHelper.IntToDoubleCoordinate(Context?.Model?.Latitude);
            Longitude = Context?.Model?.Longitude == 0 ? (double?)null : CoordinatesHelper.IntToDoubleCoordinate(Context?.Model?.Longitude);
            // Tells bindings that read Context directly to refresh now that initialization has
            // run.
            OnPropertyChanged(nameof(Context));
            // Initialization is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private async Task OnGetGpsPosition(object parameters)
        {
            // Busy is shown only for the position lookup and is cleared before any dialog appears.
            IsBusy = true;
            Plugin.Geolocator.Abstractions.Position position = null;
            position = await _mapService.GetCurrentPosition();
            IsBusy = false;

            // When no position is available, the existing coordinates stay unchanged and a message
            // is shown instead of the toast.
            if (position == null)
            {
                await Dialog.ShowMessage(SharedStrings.EquipmentEditor_CustomerGetGpsPositionFailedToast);
                return;
            }

            Latitude = position.Latitude;
            Longitude = position.Longitude;
            
            await Dialog.ShowToast(SharedStrings.EquipmentEditor_CustomerGetGpsPositionSuccessToast);
        }

        private async Task OnOkCommandExecuted(object obj)
        {
            // Maps the edits back to the model's storage forms. A null coordinate becomes 0, the
            // reverse of the rule in OnInitializeAsync. Travel time is multiplied by 3600, and
            // distance and time go through Convert.ToInt32, which rounds to nearest with ties to
            // even. For example, 1.5 hours gives 5400 and 2.4 distance gives 2. Country is null
            // when nothing is selected.
            await Navigation.NavigateBackAsync(new CustomerDetailsResult(
                WorkLocationName,
                Address,
                StreetNumber,
                Address2,
                PostalCode,
                Town,
                Address3,
                Address4,
                CountryPickerViewModel.SelectedCountry?.Alpha2,
                Latitude is null ? 0 : CoordinatesHelper.DoubleToIntCoordinate(Latitude),
                Longitude is null ? 0 : CoordinatesHelper.DoubleToIntCoordinate(Longitude),
                Convert.ToInt32(TravelDistance),
                Convert.ToInt32(EstimatedTravelTime * 3600)));
        }

        /// <summary>
        /// Immutable input handed to this view model: the installation being shown and whether its
        /// fields may be edited.
        /// </summary>
        public class NavigationData
        {
            public InstallationModel Model { get; }

            public bool IsInEditMode { get; }

            public NavigationData(InstallationModel model, bool isInEditMode)
            {
                Model = model;
                IsInEditMode = isInEditMode;
            }
        }

        /// <summary>
        /// Immutable result passed back on OK. It carries only the address, location and travel
        /// fields, not the customer name or equipment type.
        /// </summary>
        public class CustomerDetailsResult
        {
            public string WorkLocationName { get; }

            public string Address { get; }

            public string StreetNumber { get; }

            public string Address2 { get; }

            public string PostalCode { get; }

            public string Town { get; }

            public string Address3 { get; }

            public string Address4 { get; }

            public string Country { get; }

            /// <summary>
            /// Integer coordinate from CoordinatesHelper, with 0 meaning no position.
            /// </summary>
            public int Latitude { get; }

            public int Longitude { get; }

            /// <summary>
            /// Travel distance rounded to a whole number by Convert.ToInt32.
            /// </summary>
            public int TravelDistance { get; }

            /// <summary>
            /// The edited hours multiplied by 3600 and rounded, matching the unit the value had
            /// before the division in OnInitializeAsync.
            /// </summary>
            public int EstimatedTravelTime { get; }

            public CustomerDetailsResult(string workLocationName, string address, string streetNumber, string address2, string postalCode, string town, string address3, string address4, string country, int latitude, int longitude, int travelDistance, int estimatedTravelTime)
            {
                WorkLocationName = workLocationName;
                Address = address;
                StreetNumber = streetNumber;
                Address2 = address2;
                PostalCode = postalCode;
                Town = town;
                Address3 = address3;
                Address4 = address4;
                Country = country;
                Latitude = latitude;
                Longitude = longitude;
                TravelDistance = travelDistance;
                EstimatedTravelTime = estimatedTravelTime;
            }
        }
    }
}
