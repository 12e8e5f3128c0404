/*
 * Backs a screen offering three actions: start the day by opening StartEndDayViewModel with
 * start-day data, unlock the timer, or open the timers report. The constructor reads the settings
 * and shared preferences once to decide the lock state and whether each action needs a password.
 * Typing into Password re-evaluates both commands, so each button is enabled only once the timer
 * manager accepts the typed password.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.TimersReport;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Timer
{
    [Modal(true)]
    [MasterViewModel]
    internal class DayNotStartedViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ITimerManager _timerManager;
        private string _password;
        private bool _isLocked;

        public bool PasswordForStartDayRequired { get; set; }

        public bool PasswordForUnlockRequired { get; set; }

        public bool PasswordRequired => PasswordForStartDayRequired || PasswordForUnlockRequired;

        public string Password
        {
            get => _password;

            set
            {
                if (SetField(ref _password, value))
                {
                    // Both commands' can-execute checks read Password, so they are refreshed only
                    // when SetField reports a real change.
                    StartDayCommand.RaiseCanExecuteChanged();
                    UnlockCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set => SetField(ref _isLocked, value);
        }

        public ICommand StartDayCommand { get; }

        public ICommand UnlockCommand { get; }

        public ICommand OpenReportCommand { get; }

        public DayNotStartedViewModel(
            MenuController menuController,
            ISettingsManager settingsManager,
            ITimerManager timerManager,
            ISharedPreferences preferences)
            : base(menuController)
        {
            _timerManager = timerManager;

            NavigationBarVM.Title = SharedStrings.TimersTitle;
            var settings = settingsManager.GetSettings();
            // The screen counts as locked only when the timer manager reports a lock and the
            // restrict type is PasswordForEdit; any other restrict type leaves IsLocked false.
            IsLocked = _timerManager.IsLocked() && settings.TMSRestrictAccessType == (int)TmsRestrictAccessType.PasswordForEdit;
            // Starting the day is gated only when the settings flag is set and a non-empty sync
            // password exists; with an empty sync password it is never gated.
            PasswordForStartDayRequired = settings.TmsSettingsEnum.HasFlag(TmsSettings.PasswordIsRequiredForStartDay) && !string.IsNullOrEmpty(preferences.SyncPassword);
            // This reads IsLocked, so it must run after the line above that assigns it.
            PasswordForUnlockRequired = IsLocked && !string.IsNullOrEmpty(preferences.SyncPassword);

            StartDayCommand = new CustomCommand(StartDayCommandHandler, CanStartDay);
            UnlockCommand = new CustomCommand(UnlockCommandHandler, CanUnlock);
            OpenReportCommand = new CustomCommand(OpenReportCommandHandler);
        }

        /// <summary>
        /// With no password requirement the command is always enabled; otherwise the typed Password
        /// must pass _timerManager.CanUnlock.
        /// </summary>
        private bool CanStartDay() => !PasswordForStartDayRequired || _timerManager.CanUnlock(Password);

        private bool CanUnlock() => !PasswordForUnlockRequired || _timerManager.CanUnlock(Password);

        private async Task StartDayCommandHandler()
        {
            var navigationData = StartEndDayViewModel.NavigationData.StartDay();
            await Navigation.NavigateToAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData >(navigationData);
        }

        /// <summary>
        /// A failed unlock changes nothing; on success, clearing Password goes through its setter
        /// and re-raises both commands' can-execute.
        /// </summary>
        private Task UnlockCommandHandler()
        {
            if (_timerManager.Unlock(Password))
            {
                IsLocked = false;
                Password = string.Empty;
            }

            return Task.CompletedTask;
        }

        private async Task OpenReportCommandHandler()
        {
            await Navigation.NavigateToAsync<TimersReportViewModel, NullContext>();
        }
    }
}
