/*
 * Backs a popup where the user picks a travel-log time frame and whether used trips are shown. On
 * initialize, both values are loaded from shared preferences. The time frames are four fixed
 * buttons, each tagged with a TripRange value cast to int, and the stored preference picks the
 * selected one by tag. Save writes both values back, awaits the optional callback from the
 * navigation data, and then closes the popup. Cancel closes it without writing anything.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using NorbeVio.Shared.TravelLog;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.TravelLog.ListOptions
{
    public class TravelLogListOptionsViewModel : ContentViewModel<TravelLogListOptionsViewModel.NavigationData>
    {
        #region Constructors

        public TravelLogListOptionsViewModel(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;

            SaveCommand = new CustomCommand(async () => await Save());

            CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
        }

        #endregion

        #region Overrides of ContentViewModel
         
        protected override Task OnInitializeAsync()
        {
            IList<TravelLogTimeFrameButtonViewModel> trips = new List<TravelLogTimeFrameButtonViewModel>()
            {
                new TravelLogTimeFrameButtonViewModel(SharedStrings.TravelLog_TimeFramesThreeMonth, (int)TripRange.ThreeMonths),
                new TravelLogTimeFrameButtonViewModel(SharedStrings.TravelLog_TimeFramesToday, (int)TripRange.OneDay),
                new TravelLogTimeFrameButtonViewModel(SharedStrings.TravelLog_TimeFramesThisWeek, (int)TripRange.OneWeek),
                new TravelLogTimeFrameButtonViewModel(SharedStrings.TravelLog_TimeFramesLastMonth, (int)TripRange.OneMonth)
            };

            TimeFrames = new ReadOnlyCollection<TravelLogTimeFrameButtonViewModel>(trips);
            // If the stored TripRange matches none of the four tags, FirstOrDefault leaves the
            // selection null.
            SelectedTimeFrame = TimeFrames.FirstOrDefault(frame => frame.Tag == (int)_sharedPreferences.TravelLogSelectedTimeFrame);

            ShowUsedTrips = _sharedPreferences.TravelLogShowsUsedTrips;
            // No awaited work is done here, so an already completed task is returned.
            return Task.FromResult(true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// False when no navigation data was supplied, so the filter stays hidden by default.
        /// </summary>
        public bool ShowFilter => Context != null && Context.ShowFilter;

        public ICommand CancelCommand { get; }

        public ICommand SaveCommand { get; }

        public bool ShowUsedTrips
        {
            get => _showUsedTrips;
            set => SetField(ref _showUsedTrips, value);
        }

        public ReadOnlyCollection<TravelLogTimeFrameButtonViewModel> TimeFrames { get;  private set;}

        public TravelLogTimeFrameButtonViewModel SelectedTimeFrame
        {
            get => _selectedTimeFrame;
            set => SetField(ref _selectedTimeFrame, value);
        }

        #endregion

        #region Private Methods

        private async Task Save()
        {
            // The tag holds the enum value as an int, so casting it back restores the TripRange
            // that was chosen.
            _sharedPreferences.TravelLogSelectedTimeFrame = (TripRange)SelectedTimeFrame.Tag;
            _sharedPreferences.TravelLogShowsUsedTrips = ShowUsedTrips;

            // The preferences are already written at this point, so the callback can read the new
            // values before the popup closes.
            if (Context.OnSaveAction != null)
            {
                await Context.OnSaveAction();
            }

            await Dialog.ClosePopupAsync();
        }

        #endregion

        #region Private Fields

        private readonly ISharedPreferences _sharedPreferences;

        private bool _showUsedTrips;

        private TravelLogTimeFrameButtonViewModel _selectedTimeFrame;
        #endregion

        #region Classes

        /// <summary>
        /// Passed in by the caller that opens the popup: a callback to run after saving, and a flag
        /// for showing the filter.
        /// </summary>
        public class NavigationData
        {
            #region Properties

            public Func<Task> OnSaveAction { get; }

            public bool ShowFilter { get; }

            #endregion

            #region Constructors

            public NavigationData(Func<Task> onSaveAction, bool showFilter)
            {
                OnSaveAction = onSaveAction;
                ShowFilter = showFilter;
            }

            #endregion
        }

        #endregion
    }
}
