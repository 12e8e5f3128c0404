/*
 * Wraps one travel-log trip for a list row, deriving its text, icon and state from the trip model
 * and the injected manager. The check command flips the row's selection, lets an owning
 * TravelLogViewModel refresh its action buttons and re-announces the icon. The selection command
 * opens trip details, passing along whether the user has workplace addresses. That answer is
 * cached in a static field shared by every item until InvalidateHasWorkplaceAddresses clears it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Content.TripDetails;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.TravelLog
{
    public class TravelLogItemViewModel : BaseListItemViewModel
    {
        private INavigationService _navigation;
        private bool _isDriverless;

        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;

        /// <summary>
        /// Null means not yet known; once set, the value serves all instances.
        /// </summary>
        private static bool? _userHasWorkplaceAddresses;

        private bool _isChecked;
        
        public static void InvalidateHasWorkplaceAddresses()
        {
            // The next selection command then queries the manager again.
            _userHasWorkplaceAddresses = null;
        }

        public string RegistrationNumber => TripModel.RegistrationNumber;
        /// <summary>
        /// Shown only for driverless use and when the trip carries a non-empty number.
        /// </summary>
        public bool RegistrationNumberVisible => _isDriverless && !string.IsNullOrEmpty(RegistrationNumber);

        public string StartDateWithPlace => TravelLogHelper.GetStartInfo(TripModel);

        public string StopDateWithPlace => TravelLogHelper.GetStopInfo(TripModel);

        public bool IsChecked
        {
            get => _isChecked;
            set => SetField(ref _isChecked, value);
        }

        public DateTime DayOfTrip => TripModel.StartTime.Date;

        public TimeSpan TimeOfTrip => TripModel.StartTime.TimeOfDay;

        public TravelLogTrip TripModel { get; }

        public ICommand CheckIt { get; }
        public ICommand SelectionCommand { get; }

        public int Index { get; }
        
        private bool _isUsed;
        public bool IsUsed
        {
            get => _isUsed;
            set => SetField(ref _isUsed, value);
        }

        /// <summary>
        /// An item that is already used or whose use failed cannot be acted on.
        /// </summary>
        public bool IsEnabled => !IsUsed && !UseFailed;

        public bool UseFailed => TripModel != null && TripModel.UseTripFailed;
        public bool IsMerged { get; }

        /// <summary>
        /// Computed on every read, so callers must raise a change for Icon themselves when its
        /// inputs change.
        /// </summary>
        public string Icon => GetIcon();
        public TravelLogItemViewModel PreviousItem
        {
            get => _previousItem;
            set
            {
                _previousItem = value;
                // Keeps HasPreviousItem in step with the link.
                HasPreviousItem = _previousItem != null;
            }
        }
        public TravelLogItemViewModel NextItem
        {
            get => _nextItem;
            set
            {
                _nextItem = value;
                HasNextItem = _nextItem != null;
            }
        }

        public bool HasPreviousItem { get; private set; }
        public bool HasNextItem { get; private set; }

        public bool MustNotBeMarked => !IsUsed && !UseFailed;
        public string TravelInfo => TripModel != null ? _travelLogManager.GetTravelInfo(TripModel) : string.Empty;

        private TravelLogItemViewModel _previousItem;
        private TravelLogItemViewModel _nextItem;
        
        public TravelLogItemViewModel(INavigationService navigation, int index, IListItemMenuSupport menuSupport,
            TravelLogTrip tripModel, bool isDriverless, ITravelLogManager travelLogManager)
            : base(menuSupport)
        {
            TripModel = tripModel;
            IsMerged = TripModel.MergedTrip;
            _navigation = navigation;
            _isDriverless = isDriverless;
            _travelLogManager = travelLogManager;
            Index = index;
            // Set through the property so the initial used state goes through SetField.
            IsUsed = TripModel.UsedTrip;
            
            CheckIt = new CustomCommand(ExecuteCheckItCommand);
            SelectionCommand = new CustomCommand(ExecuteSelectionCommand);
        }

        private async Task ExecuteSelectionCommand()
        {
            // A cached value is returned as is; otherwise the manager is awaited once and its
            // answer stored in the static cache before being used.
            var hasWorkPlaceAddress = _userHasWorkplaceAddresses ?? (_userHasWorkplaceAddresses = await _travelLogManager.HasWorkplaceAddresses()) == true;
            var navigationData = new TripDetailsViewModel.NavigationData(TripModel, hasWorkPlaceAddress, _isDriverless);
            
            await _navigation.NavigateToAsync<TripDetailsMainViewModel, TripDetailsMainViewModel.NavigationData>(
                    new TripDetailsMainViewModel.NavigationData(navigationData));            
        }

        private string GetIcon()
        {
            // Priority order: a checked row shows the marked box even when it is also used or
            // failed; used beats failed.
            if (IsChecked) return Graphics.Controls.CheckboxMarked;
            if (IsUsed) return Graphics.ListItem.CheckboxCheckedOld;
            if (UseFailed) return Graphics.ListItem.Warning;
            return Graphics.Controls.CheckboxBlank;
        }

        private Task ExecuteCheckItCommand()
        {
            IsChecked = !IsChecked;

            // Only a TravelLogViewModel owner is told, since its action buttons depend on which
            // rows are checked.
            if (MenuSupport is TravelLogViewModel viewModel)
            {
                viewModel.InvalidateActionButtons();
            }
            
            // Icon depends on IsChecked, so its change is raised explicitly to update the bound
            // image.
            OnPropertyChanged(nameof(Icon));
            
            return Task.CompletedTask;
        }

        public void RaiseAllPropertiesChanged()
        {
            // An empty property name signals to bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }
    }
}
