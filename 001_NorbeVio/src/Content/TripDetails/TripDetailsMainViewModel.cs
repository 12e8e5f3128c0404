/*
 * Runs a screen that edits one trip and, when that trip has costs, shows a second tab listing
 * them. Initialization loads the trip's costs, passes the trip context and the costs to two child
 * view models, and builds the two-topic selector only when costs exist. The OK command is enabled
 * while the trip child is valid. It copies the child's edits onto the context's trip, saves it
 * through the travel log manager and navigates back with a reload flag. Cancel navigates back
 * without saving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.TripDetails
{
	public class TripDetailsMainViewModel : ContentViewModel<TripDetailsMainViewModel.NavigationData>
	{
		[JsonIgnore]
		private readonly ITravelLogManager _travelLogManager;
		private RadioButtonModel _selectedTripTopic;
		private List<RadioButtonModel> _tripTopics;
		private bool _tabIsVisible;
		private bool _tripDetailsIsVisible = true;


		public TripDetailsMainViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
			ITravelLogManager travelLogManager)
		{
			_travelLogManager = travelLogManager;

			// OkCommand must exist before the trip child is built, because the child receives it
			// in its constructor.
			OkCommand = new CustomCommand(async () => await ExecuteOkCommand(), () => IsFormValid);
			CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

			TripViewModel = new TripDetailsViewModel(travelLogManager, OkCommand);
			TripCostViewModel = new CostDetailsViewModel(sharedPreferences, menuController, settingsManager);
		}

		public bool IsFormValid => TripViewModel.IsValid;


		public ICommand OkCommand { get; }

		public ICommand CancelCommand { get; }


		public TripDetailsViewModel TripViewModel { get; set; }

		public CostDetailsViewModel TripCostViewModel { get; set; }

		public RadioButtonModel SelectedTripTopic
		{
			get => _selectedTripTopic;
			set
			{
				// The visibility only updates on a real change. Tag 0 is the trip topic and shows
				// trip details; tag 1, the costs topic, hides them.
				if (SetField(ref _selectedTripTopic, value))
					TripDetailsIsVisible = (int)SelectedTripTopic.Tag == 0;
			}
		}

		public List<RadioButtonModel> TripTopics
		{
			get => _tripTopics;
			set => SetField(ref _tripTopics, value);
		}

		public bool TabIsVisible
		{
			get => _tabIsVisible;
			private set => SetField(ref _tabIsVisible, value);
		}

		public bool TripDetailsIsVisible
		{
			get => _tripDetailsIsVisible;
			private set => SetField(ref _tripDetailsIsVisible, value);
		}

		protected override async Task OnInitializeAsync()
		{
			IsBusy = true;

			// Costs are fetched first because both the cost child's initialization and the tab
			// decision need them.
			var costs = await _travelLogManager.GetTripCostsAsync(Context.TripContext.Trip.Id);

			await InitializeChildAsync(TripViewModel, Context.TripContext);
			await InitializeChildAsync(TripCostViewModel, new CostDetailsViewModel.NavigationData(costs));

			// With no costs, TripTopics stays null and TripDetailsIsVisible keeps its initial
			// true, so only the trip details show.
			TabIsVisible = costs.Any();
			if (TabIsVisible)
			{
				TripTopics = new List<RadioButtonModel>
				{
					new RadioButtonModel(SharedStrings.TripDetails_TripTitle, 0),
					new RadioButtonModel(SharedStrings.TripDetails_CostsTitle, 1)
				};
				SelectedTripTopic = TripTopics.First();
			}

			IsBusy = false;
		}

		private async Task ExecuteOkCommand()
		{
			if (!TripViewModel.IsValid)
				return;

			// A reload is requested only when the used flag differs from the loaded trip. For
			// example, MarkAsUsed true against a stored false gives RequestsReload true.
			var result = new ScreenResult(false);
			var trip = Context.TripContext.Trip;
			if (TripViewModel.MarkAsUsed != TripViewModel.TripModel.UsedTrip)
			{
				trip.UsedTrip = TripViewModel.MarkAsUsed;
				trip.UsedChanged = true;
				result = new ScreenResult(true);
			}

			if (TripViewModel.PurposeIsChanged)
				_travelLogManager.InvalidateNumberOfTripsWithoutPurpose();

			trip.Purpose = TripViewModel.Purpose;
			if (TripViewModel.SelectedTripType != null)
				trip.TripType = (TripType)TripViewModel.SelectedTripType.Tag;
			// An empty private distance is stored as 0.
			trip.PrivateDistance = TripViewModel.PrivateDistance ?? 0;
			trip.PrivateDistance = TripViewModel.PrivateDistance ?? 0;

			IsBusy = true;
			await _travelLogManager.UpdateTripAsync(trip);
			IsBusy = false;
			await Navigation.NavigateBackAsync(result);
		}

		public class NavigationData
		{
			public NavigationData(TripDetailsViewModel.NavigationData tripContext)
			{
				TripContext = tripContext;
			}

			public TripDetailsViewModel.NavigationData TripContext { get; set; }
		}

		public class ScreenResult
		{
			public ScreenResult(bool requestsReload)
			{
				RequestsReload = requestsReload;
			}

			public bool RequestsReload { get; }
		}
	}
}
