/*
 * Runs a travel log screen with two tabs, one for the user's own trips and one for trips without a
 * driver, each backed by its own TravelLogViewModel built from the same managers. Choosing a topic
 * initializes the matching child with a driverless flag and the order id from the navigation
 * context. The search bar's "trips without purpose" toggle is pushed to both children, but only
 * the visible one reloads. Context menu edits open an options popup whose save callback reloads
 * the visible tab, and results returning from other screens either reload that tab or notify the
 * own-trips child.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Content.TripDetails;
using NorbeVio.Content.TravelLog.ListOptions;
using NorbeVio.Content.HoursAndCostsDetails;
using System.Linq;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Menu.Parameters;

namespace NorbeVio.Content.TravelLog
{
    [MasterViewModel]
    public class TravelLogMainViewModel : NavigationContentViewModel<TravelLogMainViewModel.NavigationData>, IAcceptsResult<TripDetailsMainViewModel.ScreenResult>, IAcceptsResult<HoursAndCostDetailsViewModel.ScreenResult>
    {
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Copied from the navigation context during initialization and handed to whichever child
        /// is initialized. A null value also disables back navigation.
        /// </summary>
        private int? _orderId;
        private List<RadioButtonModel> _travelLogTopics;
        private RadioButtonModel _selectedTravelLogTopic;

        /// <summary>
        /// Sets the filter on both children so a later tab switch still shows the same filter, then
        /// reloads only the child that is on screen.
        /// </summary>
        private async void ShowTripsWithoutPurpose(object sender, EventArgs<bool> model)
        {
            var show = model.Value;

            TravelLogViewModel.TripsWithoutPurpose = show;
            DriverlessTravelLogViewModel.TripsWithoutPurpose = show;
            

            // When no topic is selected yet, TravelLogTabIsVisible is false, so the driverless
            // child is the one reloaded.
            if (TravelLogTabIsVisible)
            {
                await TravelLogViewModel.LoadItems();
            }
            else
            {
                await DriverlessTravelLogViewModel.LoadItems();
            }
        }

        public TravelLogMainViewModel(ISharedPreferences sharedPreferences, ISettingsManager settingsManager, MenuController menuController, ITravelLogManager travelLogManager, ISalaryCodeManager salaryCodeManager, IOrderManager orderManager, IChecklistManager checklistManager) : base(menuController)
        {
            _settingsManager = settingsManager;

            NavigationBarVM.ShowPageMenuButton = true;
            // The search button appears only when the licence flags include GuardSystems, and this
            // is evaluated once, at construction.
            NavigationBarVM.ShowSearchButton = GuardSystemsMode;
            NavigationBarVM.SearchActivatedCommand = new CustomCommand(ChangeSearchBarState);
            NavigationBarVM.Title = SharedStrings.TravelLogList_Title;

            // Two separate instances let each tab keep its own list and filter state.
            TravelLogViewModel = new TravelLogViewModel(sharedPreferences, menuController, settingsManager, travelLogManager, salaryCodeManager, orderManager, checklistManager);
            DriverlessTravelLogViewModel = new TravelLogViewModel(sharedPreferences, menuController, settingsManager, travelLogManager, salaryCodeManager, orderManager, checklistManager);

            // The tags 0 and 1 pick the child; any tag other than 0 is treated as the driverless
            // tab.
            TravelLogTopics = new List<RadioButtonModel>
            {
                new RadioButtonModel(SharedStrings.TravelLog_MyTrips, 0),
                new RadioButtonModel(SharedStrings.TravelLog_TripsWithoutDriver, 1)
            };

            var searchBarVm = new TravelLogSearchBarViewModel();

            // Cancelling flips SearchActivated, so a cancel while search is active hides the
            // search bar.
            searchBarVm.CancelSearch += (sender, args) =>
            {
                ChangeSearchBarState();
            };

            searchBarVm.ShowTripsWithoutPurouseChanged += ShowTripsWithoutPurpose;

            SearchBarVM = searchBarVm;
        }

        private Task ChangeSearchBarState()
        {
            NavigationBarVM.SearchActivated = !NavigationBarVM.SearchActivated;
            return Task.CompletedTask;
        }

        #region Properties

        public List<RadioButtonModel> TravelLogTopics
        {
            get => _travelLogTopics;
            set => SetField(ref _travelLogTopics, value);
        }

        public RadioButtonModel SelectedTravelLogTopic
        {
            get => _selectedTravelLogTopic;
            set
            {
                // SetField reports a change only when the value differs, so reselecting the
                // current topic does not reinitialize a child. The child starts initializing in
                // the background, so the visibility notification below is raised before loading
                // finishes.
                if (SetField(ref _selectedTravelLogTopic, value))
                {
                    ThreadHelper.FireAndForget(async () =>
                    {
                        // The tags were created as boxed ints, so this cast matches how the topics
                        // are built.
                        if ((int)SelectedTravelLogTopic.Tag == 0)
                        {
                            await InitializeChildAsync<TravelLogViewModel, TravelLogViewModel.NavigationData>(TravelLogViewModel, new TravelLogViewModel.NavigationData(false, _orderId));
                        }
                        else
                        {
                            await InitializeChildAsync<TravelLogViewModel, TravelLogViewModel.NavigationData>(DriverlessTravelLogViewModel, new TravelLogViewModel.NavigationData(true, _orderId));
                        }
                    });

                    OnPropertyChanged(nameof(TravelLogTabIsVisible));
                }
            }
        }

        public SearchBarViewModelBase SearchBarVM { get; }
        public TravelLogViewModel TravelLogViewModel { get; set; }
        public TravelLogViewModel DriverlessTravelLogViewModel { get; set; }

        public bool TravelLogTabIsVisible => SelectedTravelLogTopic != null && (int)SelectedTravelLogTopic.Tag == 0;

        /// <summary>
        /// Bitwise flag test. For example, GuardSystems combined with other bits ANDed with
        /// GuardSystems leaves only GuardSystems, which equals it, so the result is true. Settings
        /// are read on every access.
        /// </summary>
        public bool GuardSystemsMode => (_settingsManager.GetSettings().LisensInfo & Bll.Enums.LisensInfo.GuardSystems) == Bll.Enums.LisensInfo.GuardSystems; 

        #endregion

        #region Base class override

        /// <summary>
        /// _orderId must be stored before the topic is selected, because the selection's background
        /// initialization reads it.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            IsBusy = true;

            _orderId = Context.OrderId;
            NavigationBarVM.CanGoBack = _orderId != null;

            SelectedTravelLogTopic = TravelLogTopics.FirstOrDefault();

            TravelLogItemViewModel.InvalidateHasWorkplaceAddresses();

            IsBusy = false;
            // Returns at once; the child's loading started by the topic selection may still be
            // running after IsBusy is cleared.
            return Task.FromResult(false);
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new TravelLogContextMenuParamters(false);
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            // Only TravelLogEdit is handled here; every other menu id falls through to the base
            // class.
            if ((MenuItemModelId)menuItem.MenuId == MenuItemModelId.TravelLogEdit)
            {
                // Passes SaveOptionsAsync as the callback to run on save, plus whether the
                // own-trips tab is showing.
                await Dialog.ShowPopupAsync<TravelLogListOptionsViewModel, TravelLogListOptionsViewModel.NavigationData>(new TravelLogListOptionsViewModel.NavigationData(SaveOptionsAsync, TravelLogTabIsVisible), PopupStyles.Default(), true);
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }
        #endregion

        #region Private methods

        private async Task Refresh()
        {
            if (TravelLogTabIsVisible)
            {
                await TravelLogViewModel.LoadItems();
            }
            else
            {
                await DriverlessTravelLogViewModel.LoadItems();
            }
        }

        private async Task SaveOptionsAsync()
        {
            // The visible tab is reloaded after the options are saved.
            await Refresh();
        }

        #endregion

        #region Result accept methods

        /// <summary>
        /// A null or cancelled result is ignored. Otherwise only the own-trips child is notified,
        /// whichever tab is visible.
        /// </summary>
        public Task ReactivateAsync(HoursAndCostDetailsViewModel.ScreenResult result)
        {
            if (result != null && !result.IsCancelled)
            {
                TravelLogViewModel.CheckedTripsUsed();
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Reloads the visible tab only when the trip details screen asks for it.
        /// </summary>
        public async Task ReactivateAsync(TripDetailsMainViewModel.ScreenResult result)
        {
            if (result.RequestsReload)
            {
                await Refresh();
            }
        }

        #endregion

        /// <summary>
        /// Hides the base NavigationData; its OrderId is what OnInitializeAsync reads through
        /// Context.
        /// </summary>
        public new class NavigationData
        {
            #region Properties

            public int? OrderId { get; }

            #endregion

            #region Constructors

            public NavigationData(int? orderId = null)
            {
                OrderId = orderId;
            }

            #endregion
        }
    }
}
