/*
 * Popup view model that lets the user either postpone a sync retry or start a sync at once. The
 * constructor builds four fixed postpone choices and preselects the first. Postpone stores the
 * chosen duration in minutes and the current time in shared preferences, then closes the popup.
 * Retry closes the popup and makes the sync screen the navigation root. Initialization
 * re-announces the two computed error-message properties so the view reads their current values.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Sync;
using NorbeVio.Bll.SharedPreferences;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Events.EventNotification;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;
using System;
using System.Linq;

namespace NorbeVio.Content.SyncPostpone
{
    public class SyncPostponeViewModel : ContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsManager _settingsManager;
        private PostponeTimeViewModel _selectedPostponeTime;
        private List<PostponeTimeViewModel> _postponeTimes;

        public SyncPostponeViewModel(ISharedPreferences sharedPreferences, ISettingsManager settingsManager)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;

            // Indices 0 to 3 map to 5 minutes, 15 minutes, 1 hour and 4 hours, with labels
            // formatted from localized strings.
            PostponeTimes = new List<PostponeTimeViewModel>
            {
                new PostponeTimeViewModel(0, string.Format(SharedStrings.EventNotification_Minutes, 5), TimeSpan.FromMinutes(5)),
                new PostponeTimeViewModel(1, string.Format(SharedStrings.EventNotification_Minutes, 15), TimeSpan.FromMinutes(15)),
                new PostponeTimeViewModel(2, string.Format(SharedStrings.EventNotification_Hour, 1), TimeSpan.FromHours(1)),
                new PostponeTimeViewModel(3, string.Format(SharedStrings.EventNotification_Hours, 4), TimeSpan.FromHours(4))
            };

            // Preselecting 5 minutes gives Postpone a value even if the user never changes the
            // choice.
            SelectedPostponeTime = PostponeTimes.First();

            PostponeCommand = new CustomCommand(
                async () => 
                {
                    await ExecutePostponeCommand();
                });

            RetryCommand = new CustomCommand(
                async () =>
                {
                    await ExecuteRetryCommand();
                });
        }

        public PostponeTimeViewModel SelectedPostponeTime
        {
            get => _selectedPostponeTime;
            set => SetField(ref _selectedPostponeTime, value);
        }
        public List<PostponeTimeViewModel> PostponeTimes
        {
            get => _postponeTimes;
            set => SetField(ref _postponeTimes, value);
        }

        public ICommand PostponeCommand { get; }

        public ICommand RetryCommand { get; }

        /// <summary>
        /// Computed from settings on each read and never stored, so only the explicit notification
        /// in OnInitializeAsync refreshes the view.
        /// </summary>
        public virtual string CustomErrorMessage => _settingsManager.GetSettings().TimeReminderSyncMessage;

        public bool HasCustomErrorMessage => _sharedPreferences.ShowTimeReminderSyncAlarm;

        protected override Task OnInitializeAsync()
        {
            OnPropertyChanged(nameof(HasCustomErrorMessage));
            OnPropertyChanged(nameof(CustomErrorMessage));

            return Task.CompletedTask;
        }

        private async Task ExecuteRetryCommand()
        {
            await Dialog.ClosePopupAsync();
            // Navigating to root replaces the stack, so the user cannot go back to the screen
            // beneath the popup.
            await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.DataAndImages, "", 0, 0));
        }

        private async Task ExecutePostponeCommand()
        {
            // Stored as total minutes, e.g. the 1-hour choice gives 60 and the 4-hour choice 240.
            _sharedPreferences.SyncRetryPostponeMinutes = SelectedPostponeTime.Value.TotalMinutes;
            // Local time saved alongside the minutes, recording when this postpone was chosen.
            _sharedPreferences.SyncFailedNotificationTimeStart = DateTime.Now;

            await Dialog.ClosePopupAsync();
        }    
    }
}
