/*
 * A page model that lets the user choose how a trip's distance and duration are worked out: from
 * the trip's own recorded values, by a routed path from the department office to the trip's end
 * point, or by straight-line distance from the office. The constructor builds the three options
 * and enables the two office-based ones only when an office address and stored office coordinates
 * both exist. It then restores the last used mode and round-trip flag from shared preferences and
 * composes the office address texts. OnInitializeAsync reads the passed trip and runs the first
 * calculation, and each later change of the selected option starts a new one. Raw results are kept
 * in meters and hours, and the shown kilometers and hours are derived from them, doubled when
 * round trip is checked. Save stores the chosen mode and flag and navigates back with a
 * CalculateDistanceResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class CalculateDistanceViewModel : NorbeVio.Core.ViewModels.ContentViewModel<CalculateDistanceViewModel.CalculateDistanceParams>
    {
        private DateTime? _startTime;
        private DateTime? _stopTime;

        /// <summary>
        /// Raw distance from the last applied calculation, without the round-trip factor, so
        /// toggling round trip can re-derive CalculatedDistance without a new lookup.
        /// </summary>
        private double _calculatedDistanceValue;        //distance in meters
        private double _calculatedDurationValue;        //duration in hours
        /// <summary>
        /// Geocoding query for the office; assigned only when DepartmentAddressText is non-empty,
        /// which is also the only case where the GPS button is shown.
        /// </summary>
        private readonly string _departmentAddress;
        /// <summary>
        /// Mode whose figures were last applied successfully; a failed office-based calculation
        /// falls back to it.
        /// </summary>
        private int _previousSelection;

        private bool _isCalculateRoundTripVisible;
        private bool _isDurationVisible;
        private bool _isDistanceVisible;
        private bool _isGetGpsCoordinatesVisible;
        private string _departmentAddressText;
        private string _departmentTownText;
        private string _latitudeText;
        private string _longitudeText;

        private bool _isCalculateRoundTripChecked;
        /// <summary>
        /// Shown values; unlike the raw fields above, these already include the round-trip factor.
        /// </summary>
        private double _calculatedDistance;             //distance in kilometers
        private double _calculatedDuration;             //duration in hours
        private CalculateDistanceOptionViewModel _selectedCalculateDistanceOption;

        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly IMapService _mapService;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;

        public bool IsCalculateRoundTripVisible
        {
            get => _isCalculateRoundTripVisible;
            private set => SetField(ref _isCalculateRoundTripVisible, value);
        }

        public bool IsDurationVisible
        {
            get => _isDurationVisible;
            private set => SetField(ref _isDurationVisible, value);
        }

        public bool IsDistanceVisible
        {
            get => _isDistanceVisible;
            private set => SetField(ref _isDistanceVisible, value);
        }

        public bool IsGetGpsCoordinatesVisible
        {
            get => _isGetGpsCoordinatesVisible;
            private set => SetField(ref _isGetGpsCoordinatesVisible, value);
        }

        public string DepartmentAddressText
        {
            get => _departmentAddressText;
            private set => SetField(ref _departmentAddressText, value);
        }

        public string DepartmentTownText
        {
            get => _departmentTownText;
            private set => SetField(ref _departmentTownText, value);
        }

        public string LatitudeText
        {
            get => _latitudeText;
            private set => SetField(ref _latitudeText, value);
        }

        public string LongitudeText
        {
            get => _longitudeText;
            private set => SetField(ref _longitudeText, value);
        }

        public bool IsCalculateRoundTripChecked
        {
            get => _isCalculateRoundTripChecked;
            set
            {
                if (SetField(ref _isCalculateRoundTripChecked, value))
                {
                    CalculatedDistance = GetCorrectedDistance(_calculatedDistanceValue);
                    CalculatedDuration = _calculatedDurationValue * (Convert.ToDouble(value) + 1);
                }
            }
        }

        public double CalculatedDistance
        {
            get => _calculatedDistance;
            private set => SetField(ref _calculatedDistance, value);
        }

        public double CalculatedDuration
        {
            get => _calculatedDuration;
            private set => SetField(ref _calculatedDuration, value);
        }

        public CalculateDistanceOptionViewModel SelectedCalculateDistanceOption
        {
            get => _selectedCalculateDistanceOption;
            set
            {
                // The Context check keeps a calculation from starting before the trip parameters
                // exist, as when the constructor restores the option. The call is not awaited, so
                // the setter returns before the calculation finishes; the office-based methods
                // compare the option afterwards to drop stale results.
                if (SetField(ref _selectedCalculateDistanceOption, value) && Context != null)
                {
                    SetCalculationFields();
                }
            }
        }
        public List<CalculateDistanceOptionViewModel> CalculateDistanceOptions { get; }

        public CustomCommand GetGpsCoordinatesCommand { get; }
        public CustomCommand OkCommand { get; }
        public CustomCommand CancelCommand { get; }

        public CalculateDistanceViewModel(
            ITravelLogManager travelLogManager,
            ISettingsManager settingsManager,
            IMapService mapService,
            ISharedPreferences sharedPreferences)
        {
            _travelLogManager = travelLogManager;
            _settingsManager = settingsManager;
            _mapService = mapService;
            _sharedPreferences = sharedPreferences;

            GetGpsCoordinatesCommand = new CustomCommand(async () => await GetGpsCoordinatesAsync());
            OkCommand = new CustomCommand(async () => await Save());
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            // Each option's Tag is its DistanceCalculationMode value. SetPositionDependentFields
            // addresses the office options by index 1 and 2, so this order must be kept.
            CalculateDistanceOptions = new List<CalculateDistanceOptionViewModel>
            {
                new CalculateDistanceOptionViewModel(SharedStrings.CalculateDistance_Trip, (int) DistanceCalculationMode.TripDistance),
                new CalculateDistanceOptionViewModel(SharedStrings.CalculateDistance_RouteFromOffice, (int) DistanceCalculationMode.RouteFromOffice),
                new CalculateDistanceOptionViewModel(SharedStrings.CalculateDistance_LinearDistanceFromOffice, (int) DistanceCalculationMode.LinearDistanceFromOffice)
            };

            // Must run before the saved mode is restored, because the lookup below accepts only
            // enabled options. A saved office-based mode with no office coordinates therefore
            // falls back to the trip option.
            SetPositionDependentFields();

            //Setting SelectedCalculateDistanceOption to previously set option
            var calculationModeIndex = (int) sharedPreferences.LastUsedDistanceCalculationMode;
            var previousOption = CalculateDistanceOptions
                .FirstOrDefault(x => x.Tag == calculationModeIndex && x.IsEnabled);

            // The first option is the trip mode, which nothing here disables.
            SelectedCalculateDistanceOption = previousOption ?? CalculateDistanceOptions.First();

            //Setting IsCalculateRoundTripChecked to previously set option
            IsCalculateRoundTripChecked = _sharedPreferences.LastUsedIsRoundTripCalculation;

            Settings settings = settingsManager.GetSettings();
            // Street line one plus house number takes precedence over line two. If both are empty,
            // DepartmentAddressText stays null.
            if (!string.IsNullOrEmpty(settings.AvdAdresse1))
            {
                DepartmentAddressText = settings.AvdAdresse1 + " " + settings.AvdGateNummer;
            }
            else if (!string.IsNullOrEmpty(settings.AvdAdresse2))
            {
                DepartmentAddressText = settings.AvdAdresse2;
            }

            // Postal code and place are joined with a space, or whichever one is present is used
            // alone.
            if (!string.IsNullOrEmpty(settings.AvdPostnr) && !string.IsNullOrEmpty(settings.AvdPoststed))
            {
                DepartmentTownText = settings.AvdPostnr + " " + settings.AvdPoststed;
            }
            else if (!string.IsNullOrEmpty(settings.AvdPostnr))
            {
                DepartmentTownText = settings.AvdPostnr;
            }
            else if (!string.IsNullOrEmpty(settings.AvdPoststed))
            {
                DepartmentTownText = settings.AvdPoststed;
            }

            // The office can be geocoded only when an address text exists, so _departmentAddress
            // and the button visibility are set together.
            if (!string.IsNullOrEmpty(DepartmentAddressText))
            {
                _departmentAddress = TextFormatters.FormatAddress(string.Empty, settings.AvdAdresse1, settings.AvdGateNummer, settings.AvdAdresse2, string.Empty, settings.AvdPostnr, settings.AvdPoststed, string.Empty, true);
                IsGetGpsCoordinatesVisible = true;
            }
        }

        protected override async Task OnInitializeAsync()
        {
            IsDurationVisible = Context.IsDurationVisible;
            IsDistanceVisible = Context.IsDistanceVisible;
            // Round trip is offered only for trips whose source is GPS.
            IsCalculateRoundTripVisible = Context.Trip.Source == TripSource.GPS;

            await SetCalculationFields();
        }

        /// <summary>
        /// Called from the constructor and again after geocoding. It updates the office options'
        /// enabled state and the coordinate labels from the current settings.
        /// </summary>
        private void SetPositionDependentFields()
        {
            Settings settings = _settingsManager.GetSettings();

            bool isAddressFilled = !string.IsNullOrEmpty(settings.AvdAdresse1) || !string.IsNullOrEmpty(settings.AvdAdresse2);
            // Coordinates are stored as integers, and zero in either one counts as unset.
            bool isPositionFilled = settings.AvdLongitude != 0 && settings.AvdLatitude != 0;
            CalculateDistanceOptions[1].IsEnabled = isAddressFilled && isPositionFilled;
            CalculateDistanceOptions[2].IsEnabled = isAddressFilled && isPositionFilled;

            // A zero coordinate is shown with the Unknown text instead of a formatted number.
            LongitudeText = $"{SharedStrings.WorkLocation_Longitude}: {(settings.AvdLongitude != 0 ? TextFormatters.CoordinatesFormat(settings.AvdLongitude) : SharedStrings.Unknown)}";
            LatitudeText = $"{SharedStrings.WorkLocation_Latitude}: {(settings.AvdLatitude != 0 ? TextFormatters.CoordinatesFormat(settings.AvdLatitude) : SharedStrings.Unknown)}";
        }

        /// <summary>
        /// Runs on the thread pool. The first geocoding result for the office address is converted
        /// to integer coordinates and saved in settings. The enabled options and labels are then
        /// refreshed, and the current mode is recalculated. With no results nothing changes. IsBusy
        /// is cleared in finally, and an exception is not caught here.
        /// </summary>
        private async Task GetGpsCoordinatesAsync()
        {
            await Task.Run(async () =>
            {
                IsBusy = true;

                try
                {
                    List<GeoPositionInfo> results = (await _mapService.GetPositionsByAddressAsync(_departmentAddress)).ToList();

                    if (results.Any())
                    {
                        var position = results.First().Position;

                        var settings = _settingsManager.GetSettings();
                        settings.AvdLatitude = CoordinatesHelper.DoubleToIntCoordinate(position.Latitude);
                        settings.AvdLongitude = CoordinatesHelper.DoubleToIntCoordinate(position.Longitude);
                        _settingsManager.UpdateSettings(settings);

                        //Refresh Position dependent fields
                        SetPositionDependentFields();

                        //Auto update of calculation options. No need to recalculate with button click.
                        await SetCalculationFields();
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private async Task Save()
        {
            //Save selected distance & round trip calculation as default choice
            _sharedPreferences.LastUsedDistanceCalculationMode = (DistanceCalculationMode)SelectedCalculateDistanceOption.Tag;
            _sharedPreferences.LastUsedIsRoundTripCalculation = IsCalculateRoundTripChecked;

            // Start and stop are null when the route mode produced the figures.
            var calculatedValues = new CalculateDistanceResults(_startTime, _stopTime, CalculatedDistance, CalculatedDuration);

            await Navigation.NavigateBackAsync(calculatedValues);
        }

        /// <summary>
        /// A given selection overrides the selected option's Tag without changing the selection;
        /// the fallback paths use this. A tag matching no case does nothing apart from toggling
        /// IsBusy.
        /// </summary>
        private async Task SetCalculationFields(int? selection = null)
        {
            IsBusy = true;

            try
            {
                var calculationMode = selection ?? SelectedCalculateDistanceOption.Tag;

                switch (calculationMode)
                {
                    case (int) DistanceCalculationMode.TripDistance:
                        SetTripCalculation();
                        break;

                    case (int) DistanceCalculationMode.RouteFromOffice:
                        await SetRouteFromOfficeCalculation();
                        break;

                    case (int) DistanceCalculationMode.LinearDistanceFromOffice:
                        await SetLinearDistanceFromOfficeCalculation();
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Always succeeds, so it is the final fallback. Trip distance is multiplied by 1000 to the
        /// meter scale used by the other modes, and duration is divided by 3600 to hours. Example:
        /// 8.4 and 1800 become 8400 m and 0.5 h, shown as 8.4 km and 0.5 h, or 16.8 km and 1.0 h
        /// with round trip.
        /// </summary>
        private void SetTripCalculation()
        {
            IsDurationVisible = Context.IsDurationVisible;

            _startTime = Context.Trip.StartTime;
            _stopTime = Context.Trip.EndTime;
            _calculatedDistanceValue = Context.Trip.Distance * 1000d;
            _calculatedDurationValue = Context.Trip.Duration / 3600d;
            CalculatedDistance = GetCorrectedDistance(_calculatedDistanceValue);
            CalculatedDuration = _calculatedDurationValue * (Convert.ToDouble(IsCalculateRoundTripChecked) + 1);

            _previousSelection = (int) DistanceCalculationMode.TripDistance;
        }

        /// <summary>
        /// Asks the travel log manager for a routed distance from the office coordinates to the
        /// trip's end coordinates.
        /// </summary>
        private async Task SetRouteFromOfficeCalculation()
        {
            var settings = _settingsManager.GetSettings();
            var officeLatitude = CoordinatesHelper.IntToDoubleCoordinate(settings.AvdLatitude);
            var officeLongitude = CoordinatesHelper.IntToDoubleCoordinate(settings.AvdLongitude);

            TripDistance calculationResults = null;

            // The selection may change while the lookup is awaited, and that change starts its own
            // calculation. This snapshot lets a result for a no-longer-selected option be
            // discarded.
            var requestedOption = SelectedCalculateDistanceOption;

            try
            {
                calculationResults = await _travelLogManager.GetRouteDistance(
                    officeLatitude,
                    officeLongitude,
                    Context.Trip.EndLatitude,
                    Context.Trip.EndLongitude);
            }
            catch (Exception ex)
            {
                // A failure is reported and logged, then handled like an empty result by the
                // fallback below.
                await Dialog.ShowMessage(SharedStrings.TravelLog_FailedToCalculateDistance);
                Logger.Error(ex);
            }

            if (requestedOption != SelectedCalculateDistanceOption)
                return;

            // Both distance and duration must be positive. Otherwise the earlier figures are
            // restored.
            if (calculationResults != null && calculationResults.Distance > 0 && calculationResults.Duration > 0)
            {
                IsDurationVisible = Context.IsDurationVisible;

                // Start and stop times are cleared, so Save returns null times for this mode.
                _startTime = null;
                _stopTime = null;
                _calculatedDistanceValue = calculationResults.Distance;
                // The returned distance is stored as meters as is, and the duration is treated as
                // seconds.
                _calculatedDurationValue = calculationResults.Duration / 3600d;
                CalculatedDistance = GetCorrectedDistance(_calculatedDistanceValue);
                CalculatedDuration = _calculatedDurationValue * (Convert.ToDouble(IsCalculateRoundTripChecked) + 1);

                _previousSelection = (int) DistanceCalculationMode.RouteFromOffice;
            }
            else //Reset to function to previously set data
            {
                // Shows the figures from the last other mode that succeeded, else the trip's own.
                // The selected option in the UI is not changed back.
                await SetCalculationFields(_previousSelection != (int) DistanceCalculationMode.RouteFromOffice ? _previousSelection : (int) DistanceCalculationMode.TripDistance);
            }
        }

        /// <summary>
        /// Same flow as the route mode, but only distance is required. Duration comes from the trip
        /// and is hidden.
        /// </summary>
        private async Task SetLinearDistanceFromOfficeCalculation()
        {
            var settings = _settingsManager.GetSettings();
            var officeLatitude = CoordinatesHelper.IntToDoubleCoordinate(settings.AvdLatitude);
            var officeLongitude = CoordinatesHelper.IntToDoubleCoordinate(settings.AvdLongitude);

            TripDistance calculationResults = null;

            var requestedOption = SelectedCalculateDistanceOption;

            try
            {
                calculationResults = await _travelLogManager.GetLinearDistance(
                    officeLatitude,
                    officeLongitude,
                    Context.Trip.EndLatitude,
                    Context.Trip.EndLongitude);
            }
            catch (Exception ex)
            {
                await Dialog.ShowMessage(SharedStrings.TravelLog_FailedToCalculateDistance);
                Logger.Error(ex);
            }

            if (requestedOption != SelectedCalculateDistanceOption)
                return;

            if (calculationResults != null && calculationResults.Distance > 0)
            {
                // Duration is hidden even when the caller asked to show it, because it is still
                // the trip's own duration.
                IsDurationVisible = false;

                _startTime = Context.Trip.StartTime;
                _stopTime = Context.Trip.EndTime;
                _calculatedDistanceValue = calculationResults.Distance;
                _calculatedDurationValue = Context.Trip.Duration / 3600d;
                CalculatedDistance = GetCorrectedDistance(_calculatedDistanceValue);
                CalculatedDuration = _calculatedDurationValue * (Convert.ToDouble(IsCalculateRoundTripChecked) + 1);

                _previousSelection = (int) DistanceCalculationMode.LinearDistanceFromOffice;
            }
            else //Reset to function to previously set data
            {
                // If the last successful mode was this one, the trip mode is used instead, so the
                // fallback cannot call back into this method.
                await SetCalculationFields(_previousSelection != (int) DistanceCalculationMode.LinearDistanceFromOffice ? _previousSelection : (int) DistanceCalculationMode.TripDistance);
            }
        }

        /// <summary>
        /// Applies the round-trip factor, converts to kilometers and rounds to one decimal.
        /// Example: 12345 m with round trip checked gives 12345 × 2 / 1000 = 24.69, shown as 24.7.
        /// </summary>
        private double GetCorrectedDistance(double valueInMeters)
        {
            return Math.Round(valueInMeters * (Convert.ToDouble(IsCalculateRoundTripChecked) + 1) / 1000, 1);
        }

        /// <summary>
        /// Input supplied through Context: the trip and the visibility flags requested by the
        /// caller.
        /// </summary>
        public class CalculateDistanceParams
        {
            public TravelLogTrip Trip { get; }
            public bool IsDurationVisible { get; }
            public bool IsDistanceVisible { get; }

            public CalculateDistanceParams(TravelLogTrip trip, bool isDurationVisible, bool isDistanceVisible)
            {
                Trip = trip;
                IsDurationVisible = isDurationVisible;
                IsDistanceVisible = isDistanceVisible;
            }
        }

        /// <summary>
        /// Handed back through NavigateBackAsync by Save. The distance is in kilometers and the
        /// duration in hours, both already including the round-trip factor.
        /// </summary>
        public class CalculateDistanceResults
        {
            public DateTime? StartTime { get; }
            public DateTime? StopTime { get; }
            public double CalculatedDistance { get; }
            public double CalculatedDuration { get; }
            public CalculateDistanceResults(DateTime? startTime, DateTime? stopTime, double calculatedDistance, double calculatedDuration)
            {
                StartTime = startTime;
                StopTime = stopTime;
                CalculatedDistance = calculatedDistance;
                CalculatedDuration = calculatedDuration;
            }
        }
    }
}
