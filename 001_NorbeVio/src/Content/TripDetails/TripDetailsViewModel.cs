/*
 * Backs a trip-details screen. It loads a travel-log trip from navigation data, exposes the trip's
 * editable purpose, trip type, private distance and used flag, and keeps IsValid in step with the
 * purpose rule. OnInitializeAsync must run first, because the commands and most computed
 * properties read TripModel. The split, assign and calculate commands call the travel-log manager
 * while IsBusy is set. After success, split and assign navigate back with ScreenResult(true), and
 * calculate writes PrivateDistance; exceptions go to HandleExceptionAsync.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Shared.TripDetails;
using Newtonsoft.Json;

namespace NorbeVio.Content.TripDetails
{
	public class TripDetailsViewModel : ContentViewModel<TripDetailsViewModel.NavigationData>
	{
		[JsonIgnore]
		private readonly ITravelLogManager _travelLogManager;
		/// <summary>
		/// Scales the route distance from GetPrivateDistanceAsync before it is subtracted from
		/// TripModel.Distance.
		/// </summary>
		private const int KilometersDivider = 1000;
		/// <summary>
		/// Holds the purpose as it was loaded, so PurposeIsChanged can compare the current text
		/// against it.
		/// </summary>
		private string _initialPurpose;
		/// <summary>
		/// Supplied by the caller and may be null; it is only asked to re-query CanExecute after
		/// each validity check.
		/// </summary>
		private ICommand _okCommand;
		private string _purpose;
		private TripTypeButtonViewModel _selectedTripType;
		private double? _privateDistance;
		private bool _markAsUsed;

		public TripDetailsViewModel(
			ITravelLogManager travelLogManager,
			ICommand okCommand)
		{
			_travelLogManager = travelLogManager;
			_okCommand = okCommand;

			CalculateCommand = new CustomCommand(async () => await ExecuteCalculateCommand());
			AssignCommand = new CustomCommand(async () => await ExecuteAssignCommand());
			SplitCommand = new CustomCommand(async () => await ExecuteSplitCommand());
		}

		private async Task ExecuteSplitCommand()
		{
			// Splitting applies only to merged trips; otherwise the command silently does nothing.
			if(!TripModel.MergedTrip)
			{
				return;
			}

			try
			{
				IsBusy = true;
				// If the split fails the exception is passed to the shared handler.
				await _travelLogManager.SplitTripAsync(TripModel.Id);
				IsBusy = false;

				await Navigation.NavigateBackAsync(new TripDetailsMainViewModel.ScreenResult(true));
			}
			catch(System.Exception exception)
			{
				IsBusy = false;
				await HandleExceptionAsync(exception);
			}
		}

		private async Task ExecuteAssignCommand()
		{
			// The question follows the current state: an assigned trip asks to unassign, an
			// unassigned one asks to assign.
			string question = UserIsSet
				? Resource.LocalizedStrings.SharedStrings.TripDetails_UnassignQuestion
				: Resource.LocalizedStrings.SharedStrings.TripDetails_AssignQuestion;

			await Dialog.ShowMessage(
				question,
				null,
				Resource.LocalizedStrings.SharedStrings.Common_OK,
				Resource.LocalizedStrings.SharedStrings.Common_Cancel,
				AfterHideCallback);
		}

		/// <summary>
		/// Runs when the dialog closes; a false result (Cancel) leaves the trip untouched.
		/// UserIsSet is passed so the helper knows which direction to apply.
		/// </summary>
		private async Task AfterHideCallback(bool dialogResult)
		{
			if(!dialogResult)
			{
				return;
			}

			try
			{
				IsBusy = true;
				await TravelLogHelper.AssignTrip(_travelLogManager, TripModel, UserIsSet);
				IsBusy = false;

				await Navigation.NavigateBackAsync(new TripDetailsMainViewModel.ScreenResult(true));
			}
			catch(System.Exception exception)
			{
				await HandleExceptionAsync(exception);
			}
		}

		public TravelLogTrip TripModel { get; private set; }

		public ICommand CalculateCommand { get; }

		public ICommand AssignCommand { get; }

		public ICommand SplitCommand { get; }

		public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

		public string Purpose
		{
			get => _purpose;
			set
			{
				// Dependents are refreshed only when the value really changes, so validity is not
				// recomputed for identical text.
				if(SetField(ref _purpose, value))
				{
					OnPropertyChanged(nameof(IsDriversLogPurposeInvalid));
					EvaluateIsValid();
				}
			}
		}

		public bool PurposeIsChanged => Purpose != _initialPurpose;

		public bool IsMerged => TripModel != null && TripModel.MergedTrip;

		public TripTypeButtonViewModel SelectedTripType
		{
			get => _selectedTripType;
			set
			{
				// The trip type drives both calculator visibility and whether an empty purpose is
				// allowed.
				if(SetField(ref _selectedTripType, value))
				{
					OnPropertyChanged(nameof(DistanceCalculatorIsVisible));
					OnPropertyChanged(nameof(IsDriversLogPurposeInvalid));
					EvaluateIsValid();
				}
			}
		}

		public ReadOnlyCollection<TripTypeButtonViewModel> TripTypes { get; private set; }

		public string RegistrationNumber => TripModel != null ? TripModel.RegistrationNumber : string.Empty;

		public bool RegistrationNumberVisible => !UserIsSet && !string.IsNullOrEmpty(RegistrationNumber);

		public string StartInfo => TripModel != null ? TravelLogHelper.GetStartInfo(TripModel) : string.Empty;

		public string StopInfo => TripModel != null ? TravelLogHelper.GetStopInfo(TripModel) : string.Empty;

		public string TravelInfo => TripModel != null ? _travelLogManager.GetTravelInfo(TripModel) : string.Empty;

		/// <summary>
		/// A null or zero UserId both count as unassigned.
		/// </summary>
		public bool UserIsSet => (TripModel?.UserId ?? 0L) != 0L;

		/// <summary>
		/// Upper bound for the private distance; it is 0 until a trip is loaded.
		/// </summary>
		public double MaximumPrivateDistance => TripModel?.Distance ?? 0d;

		public double? PrivateDistance
		{
			get => _privateDistance;
			set => SetField(ref _privateDistance, value);
		}

		public bool MarkAsUsed
		{
			get => _markAsUsed;
			set => SetField(ref _markAsUsed, value);
		}

		public bool DistanceCalculatorIsVisible => SelectedTripType != null && SelectedTripType.Tag == (int)TripMainType.Business;

		/// <summary>
		/// A purpose is required for business and commute trips; a private trip validates with an
		/// empty purpose.
		/// </summary>
		public bool IsDriversLogPurposeInvalid => string.IsNullOrEmpty(Purpose) && SelectedTripType != null && SelectedTripType.Tag != (int)TripMainType.Private;

		public string AssignButtonText
			=> (TripModel?.UserId ?? 0L) != 0L
					? Resource.LocalizedStrings.SharedStrings.TripDetails_Unassign
					: Resource.LocalizedStrings.SharedStrings.TripDetails_MakeTripMine;

		private void EvaluateIsValid()
		{
			// Validity depends solely on the purpose rule.
			IsValid = !IsDriversLogPurposeInvalid;
			_okCommand?.RaiseCanExecuteChanged();
		}

		private async Task ExecuteCalculateCommand()
		{
			try
			{
				IsBusy = true;
				TripDistance tripDistance = await _travelLogManager.GetPrivateDistanceAsync(
					TripModel.StartLatitude,
					TripModel.StartLongitude,
					TripModel.EndLatitude,
					TripModel.EndLongitude);
				IsBusy = false;

				// Example: a 25 trip distance with a returned distance of 18000 gives 25 − 18 = 7.
				// A returned 30000 gives −5, which is clamped to 0.
				double difference = TripModel.Distance - tripDistance.Distance / KilometersDivider;
				PrivateDistance = difference >= 0 ? difference : 0d;
			}
			catch(System.Exception exception)
			{
				await HandleExceptionAsync(exception);
			}
		}

		protected override Task OnInitializeAsync()
		{
			TripModel = Context.Trip;

			MarkAsUsed = TripModel.UsedTrip;
			PrivateDistance = TripModel.PrivateDistance;

			// _initialPurpose is set before Purpose, so PurposeIsChanged is false right after
			// loading.
			_initialPurpose = TripModel.Purpose;
			Purpose = TripModel.Purpose;

			var tripTypes = new List<TripTypeButtonViewModel>
			{
				new TripTypeButtonViewModel(Resource.LocalizedStrings.SharedStrings.TripDetails_WorkTrip, (int)TripMainType.Business),
				new TripTypeButtonViewModel(Resource.LocalizedStrings.SharedStrings.TripDetails_CommuteTrip, (int)TripMainType.DriversLog),
				new TripTypeButtonViewModel(Resource.LocalizedStrings.SharedStrings.TripDetails_PrivateTrip, (int)TripMainType.Private)
			};

			if(!Context.UserHasWorkplaceAddresses)
			{
				// Index 1 is the commute entry. Once it is removed, a trip stored as DriversLog
				// matches no button, SelectedTripType stays null, and the purpose is then not
				// required.
				tripTypes.RemoveAt(1);
			}

			TripTypes = new ReadOnlyCollection<TripTypeButtonViewModel>(tripTypes);
			// FirstOrDefault yields null when the trip's type is not among the offered buttons.
			SelectedTripType = TripTypes.FirstOrDefault(tripType => tripType.Tag == (int)TripModel.TripType);

			// These properties are computed from TripModel and raise no notifications of their
			// own, so they are announced here once the trip is set.
			OnPropertyChanged(nameof(UserIsSet));
			OnPropertyChanged(nameof(RegistrationNumber));
			OnPropertyChanged(nameof(RegistrationNumberVisible));
			OnPropertyChanged(nameof(StartInfo));
			OnPropertyChanged(nameof(StopInfo));
			OnPropertyChanged(nameof(TravelInfo));
			OnPropertyChanged(nameof(TripTypes));
			OnPropertyChanged(nameof(MaximumPrivateDistance));
			OnPropertyChanged(nameof(DistanceCalculatorIsVisible));
			OnPropertyChanged(nameof(IsMerged));
			OnPropertyChanged(nameof(AssignButtonText));

			EvaluateIsValid();

			return Task.FromResult(false);
		}

		/// <summary>
		/// Immutable payload handed over through navigation and read back as Context during
		/// initialization.
		/// </summary>
		public class NavigationData
		{
			public TravelLogTrip Trip { get; }
			public bool UserHasWorkplaceAddresses { get; }
			public bool IsDriveless { get; }

			public NavigationData(TravelLogTrip trip, bool userHasWorkplaceAddresses, bool isDriverless)
			{
				Trip = trip;
				UserHasWorkplaceAddresses = userHasWorkplaceAddresses;
				IsDriveless = isDriverless;
			}
		}
	}
}
