/*
 * Decides when to remind the user to register hours. Reminders that lie in the future become
 * native local notifications, and reminders that are due now are shown as in-app popups. Throttled
 * database changes and timers set by ScheduleCheckForChanges both lead to CheckForChanges. It runs
 * only while the app is in the foreground, no sync is running and the controller is running, and
 * then, on a worker task, either rebuilds every reminder or cancels them according to
 * TimeReminderActivate. A rebuild cancels the stored reminders, runs the week pass, adds up to
 * five business-day reminders, and then shows today's due day reminder. The reminder list in
 * shared preferences is the state these steps share.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Content.TimeInputNotification.Daily;
using NorbeVio.Content.TimeInputNotification.MessageProvider;
using NorbeVio.Content.TimeInputNotification.Weekly;
using NorbeVio.Core;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.NotificationPresenterService;
using NorbeVio.Shared;
using NorbeVio.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Timer = NorbeVio.Core.Helpers.Timer;

namespace NorbeVio.Services.TimeInputNotification
{
    public class TimeInputNotificationService : ITimeInputNotificationService
    {
        /// <summary>
        /// Static, so it is shared by all instances, and it watches only the TidAnnet table. Its
        /// GetState value is compared with _hoursState so that a check runs only when the state has
        /// changed.
        /// </summary>
        private static MultipleTableChangeCollector _hoursTableChangeCollector = new MultipleTableChangeCollector(new[]
        {
            "TidAnnet"
        });

        /// <summary>
        /// Starts as Guid.Empty and is shared across instances like the collector.
        /// </summary>
        private static Guid _hoursState = Guid.Empty;
        private readonly ITimeInputNotificationManager _timeInputNotificationManager;
        private readonly INotificationPresenterService _notificationPresenterService;
        private readonly TimeInputMessageProvider _notificationMessageProvider;
        private readonly ILocalNotificationService _localNotificationService;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsManager _settingsManager;
        private readonly IDialogService _dialogService;

        private ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();
        private bool _initialized;
        /// <summary>
        /// Time of the earliest pending timer. ScheduleCheckForChanges only replaces it with an
        /// earlier time, and ScheduleRemindersAsync clears it before a rebuild.
        /// </summary>
        private DateTime? _timeForScheduledNotification = null;
        private Timer _timerForScheduledNotification = null;
        /// <summary>
        /// Stops CheckForChanges runs from overlapping. It is set before the worker task starts and
        /// cleared only at the end of that task.
        /// </summary>
        private bool _isTimeInputReminderCheckRunning;

        public TimeInputNotificationService(
            ITimeInputNotificationManager timeInputNotificationManager,
            INotificationPresenterService notificationPresenterService,
            TimeInputMessageProvider notificationMessageProvider,
            ISharedPreferences sharedPreferences,
            IDialogService dialogService,
            ISettingsManager settingsManager)
        {
            // This service is resolved through the Xamarin.Forms DependencyService, not injected.
            _localNotificationService = DependencyService.Get<ILocalNotificationService>();
            _timeInputNotificationManager = timeInputNotificationManager;
            _notificationPresenterService = notificationPresenterService;
            _notificationMessageProvider = notificationMessageProvider;
            _sharedPreferences = sharedPreferences;
            _dialogService = dialogService;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Until this is called, ProcessDatabaseChanges never triggers a check.
        /// </summary>
        public void MarkAsInitialized()
        {
            _initialized = true;
        }

        /// <summary>
        /// Keeps a single timer aimed at the earliest requested time. Example: with 14:00 pending,
        /// a request for 15:00 (or 14:00 again) is ignored, while 13:00 disposes the 14:00 timer
        /// and replaces it. A time already in the past is ignored and leaves the pending one
        /// untouched.
        /// </summary>
        public void ScheduleCheckForChanges(DateTime timeForScheduledNotification)
        {
            //Other time already pending
            if (_timeForScheduledNotification.HasValue &&
                timeForScheduledNotification >= _timeForScheduledNotification.Value)
                return;
            if (timeForScheduledNotification - DateTime.Now < TimeSpan.Zero)
                return;

            _timeForScheduledNotification = timeForScheduledNotification;

            _timerForScheduledNotification?.Dispose();
            Logger.Info("TIR ScheduleCheckForChanges " + timeForScheduledNotification.ToString());
            // The delay is measured from DateTime.Now again, so it can be a little shorter than
            // the difference checked above. When it elapses, the callback runs the full
            // CheckForChanges with all its guards.
            _timerForScheduledNotification = new Timer(
                timeForScheduledNotification - DateTime.Now,
                async () => await CheckForChanges(), false);
            _timerForScheduledNotification.StartOnWorkerThread();
        }

        /// <summary>
        /// Passes bursts of database change notifications through the throttle helper, with 500 as
        /// its interval, and returns at once. The real work runs later inside the throttled
        /// callback.
        /// </summary>
        public Task ProcessDatabaseChanges()
        {
            _refreshThrottleHelper.Throttle(async (task) =>
            {
                var state = _hoursTableChangeCollector.GetState();
                // The new state is recorded only when a check actually runs. A change seen before
                // MarkAsInitialized therefore still triggers a check on the first call after
                // initialization.
                if (_initialized && state != _hoursState)
                {
                    _hoursState = state;
                    await CheckForChanges();
                }
            }, 500);

            return Task.CompletedTask;
        }


        /// <summary>
        /// Each guard skips the check without retrying. A later database change or timer has to
        /// trigger it again.
        /// </summary>
        public async Task CheckForChanges()
        {
            Logger.Info($"TIR CheckForChanges A:{App.Current.IsAppInForeground} B:{SyncClient.IsSyncRunning} C:{_isTimeInputReminderCheckRunning} ");
            if (!App.Current.IsAppInForeground)
                return;
            if (SyncClient.IsSyncRunning)
                return;
            if (!Controller.IsRunning)
                return;
            if (_isTimeInputReminderCheckRunning)
                return;

            // Set before the await and cleared only inside the task, so calls made while the task
            // runs return early.
            _isTimeInputReminderCheckRunning = true;


            await Task.Run(() =>
            {
                // A value of 1 enables reminders. Any other value cancels all stored reminders.
                if (_settingsManager.GetSettings().TimeReminderActivate == 1)
                {
                    ScheduleRemindersAsync();
                }
                else
                {
                    CleanScheduledNotifications();
                }

                _isTimeInputReminderCheckRunning = false;
            });
        }

        /// <summary>
        /// Runs synchronously on the worker task and does nothing while the presenter still has
        /// queued items. The order matters. Old notifications are cancelled and the stored list is
        /// cleared before the week and day passes add to it. The popup for a due reminder is chosen
        /// only after the day reminders have been stored.
        /// </summary>
        private void ScheduleRemindersAsync()
        {
            if (_notificationPresenterService.HasEnqueuedItems)
                return;

            Logger.Info("TIR ScheduleRemindersAsync");
            // Clearing the pending time lets this rebuild set a timer for any future reminder,
            // even one later than the previous pending time.
            _timeForScheduledNotification = default(DateTime?);

            CleanScheduledNotifications();

            // Reset here. The week or day pass sets it again when unsynced hours should raise the
            // sync alarm.
            _sharedPreferences.ShowTimeReminderSyncAlarm = false;

            ScheduleWeekReminder();

            ScheduleDayReminders();

            DisplayDayReminderNow();
        }

        /// <summary>
        /// Cancels the native notification of each stored reminder by id, skipping null entries,
        /// and then clears the stored list. If no list is stored, nothing is cancelled.
        /// </summary>
        private void CleanScheduledNotifications()
        {
            if (_sharedPreferences.TimeInputReminders != null)
            {
                foreach (var reminder in _sharedPreferences.TimeInputReminders)
                {
                    if (reminder != null)
                    {
                        _localNotificationService.Cancel(reminder.Id);
                    }
                }

                _sharedPreferences.TimeInputReminders = default(List<ReminderData>);
            }
        }

        /// <summary>
        /// Shows the first stored day reminder that is dated today, whose time has passed, that
        /// falls on an enabled day and that lies within the first/last time window. It is shown as
        /// a popup only while the app is in the foreground. Example: with a window of 08:00–16:00
        /// and a reminder at 09:00, it shows at 10:30 but not at 17:00.
        /// </summary>
        private void DisplayDayReminderNow()
        {
            if (_sharedPreferences.TimeInputReminders == null || _sharedPreferences.TimeInputReminders.Count == 0)
                return;

            var reminder = _sharedPreferences.TimeInputReminders.FirstOrDefault(rem => rem != null &&
                                                                                       rem.IsDayReminder &&
                                                                                       rem.NotificationDateTime.IsSameDay(
                                                                                           DateTime.Now) &&
                                                                                       CanDisplayNotificationOnTime(
                                                                                           DateTime.Now, rem,
                                                                                           _settingsManager
                                                                                               .GetSettings()));


            if (reminder != null && App.Current.IsAppInForeground)
            {
                _localNotificationService
                    .Cancel(reminder
                        .Id); //Needed because the view might not exist and thus Native local notificaiton will reappear
                ShowDialogAsync<DailyTimeInputNotificationViewModel>(reminder.Id, reminder.RegisteredHours,
                    reminder.Period);
            }
        }

        /// <summary>
        /// Runs only for owners on the 40-hour norm. It walks exactly five inspectable days,
        /// starting from the manager's InspectedDay. Hours are read for the inspected day, but any
        /// reminder is dated on the next inspectable day, and its period text names the inspected
        /// day.
        /// </summary>
        private void ScheduleDayReminders()
        {
            var machineOwner = _settingsManager.GetMachineOwner();
            if (machineOwner == null || machineOwner.NormOfWeekHours != NormOfWeekHours._40)
                return;

            var settings = _settingsManager.GetSettings();


            var newReminders = new List<ReminderData>();
            // TimeReminderDayMinimumHours is read as minutes. Example: 450 gives 7.5 hours, so a
            // day with 7 registered hours gets a reminder and a day with 8 does not.
            var reminderReportingTimes = TimeSpan.FromMinutes(settings.TimeReminderDayMinimumHours);
            var inspectedDay = _timeInputNotificationManager.InspectedDay;
            for (int i = 0; i < 5; i++)
            {
                var registeredHours = _timeInputNotificationManager.GetRegisteredHoursForBusinessDay(inspectedDay);
                var nextInspectableDay = _timeInputNotificationManager.GetNextInspectableDay(inspectedDay);

                // A day is skipped when it is already marked as displayed. The check uses the next
                // inspectable day, because that is the date the reminder would carry.
                if (!_sharedPreferences.TimeInputRemindersDayReminderDisplayed.IsSameDay(nextInspectableDay) &&
                    TimeSpan.FromHours(registeredHours) < reminderReportingTimes)
                {
                    var postponedReminder = _sharedPreferences.TimeInputRemindersDayReminderPostponedUntilTime;

                    // A postponement stored for that same day replaces the configured first
                    // reminder time.
                    var dayInspectionTime =
                        postponedReminder.IsSameDay(nextInspectableDay)
                            ? postponedReminder.TimeOfDay
                            : settings.TimeReminderFirstTimeDateTime.TimeOfDay;

                    // For today, a time that has already passed is moved to now. The reminder is
                    // then due at once and DisplayDayReminderNow can show it.
                    if (DateTime.Now.IsSameDay(nextInspectableDay))
                    {
                        if (dayInspectionTime < DateTime.Now.TimeOfDay)
                            dayInspectionTime = DateTime.Now.TimeOfDay;
                    }


                    // Precision stops at seconds, so the milliseconds of a time moved to now are
                    // dropped.
                    var dt = new DateTime(
                        nextInspectableDay.Year,
                        nextInspectableDay.Month,
                        nextInspectableDay.Day,
                        dayInspectionTime.Hours,
                        dayInspectionTime.Minutes,
                        dayInspectionTime.Seconds);

                    // The period is the inspected day's short date, so the popup names the day
                    // whose hours were short, not the day the popup appears.
                    var newReminder = new ReminderData(
                        _sharedPreferences.GetTimeInputReminderDayNextId(),
                        dt,
                        registeredHours,
                        true,
                        inspectedDay.ToShortDateString());

                    // A reminder that is not in the future gets no timer and no native
                    // notification, but it is still stored below, which lets DisplayDayReminderNow
                    // show today's reminder as a popup.
                    if (dt > DateTime.Now)
                    {
                        ScheduleCheckForChanges(dt);
                        ScheduleNotification(newReminder);
                    }

                    newReminders.Add(newReminder);
                }
                else if (i == 0 && !string.IsNullOrEmpty(settings.TimeReminderSyncMessage))
                {
                    if (_sharedPreferences.TimeReminderSyncAlarmLastDisplayDate.Date != DateTime.Now.Date &&
                        _timeInputNotificationManager.GetUnsyncedHoursForBusinessDay(inspectedDay) > 0)
                    {
                        _sharedPreferences.ShowTimeReminderSyncAlarm = true;
                        _sharedPreferences.TimeReminderSyncAlarmLastDisplayDate = DateTime.Now.Date;
                        _sharedPreferences.SyncFailedNotificationTimeStart = DateTime.MinValue;
                    }
                }

                // Moves to the next inspectable day, which equals nextInspectableDay computed
                // above.
                inspectedDay = _timeInputNotificationManager.GetNextInspectableDay(inspectedDay);
            }

            // Appends to whatever the week pass stored earlier in this rebuild and writes the list
            // back through the preference setter.
            var reminders = _sharedPreferences.TimeInputReminders;
            reminders.AddRange(newReminders);
            _sharedPreferences.TimeInputReminders = reminders;
        }

        /// <summary>
        /// Runs for the 40-hour and fixed-value norms. For the current week it acts only if the
        /// reminder has not been shown, today is an enabled reminder day and now lies inside
        /// today's window. It then schedules a reminder later today, shows a popup now, or raises
        /// the sync alarm. Next week's reminder is considered in every case.
        /// </summary>
        private void ScheduleWeekReminder()
        {
            var machineOwner = _settingsManager.GetMachineOwner();
            if (machineOwner == null ||
                (machineOwner.NormOfWeekHours != NormOfWeekHours._40 &&
                 machineOwner.NormOfWeekHours != NormOfWeekHours.FixedValue))
                return;

            var settings = _settingsManager.GetSettings();

            //weekReminderDayOfWeek - Day of week for the first display each week.
            var weekReminderDayOfWeek = GetReminderDay(settings.TimeReminderWeekStartDay);

            //weekReminderLastDayOfWeek - Day of week which is the last day a reminder will be displayed each week.
            var weekReminderLastDayOfWeek = GetReminderDay(settings.TimeReminderWeekLastReminderDay);

            // Fixed-value owners use their own norm in hours. For the others the setting is
            // minutes turned into hours: 2250 / 60.0 = 37.5.
            var normWeekHours = machineOwner.NormOfWeekHours == NormOfWeekHours.FixedValue
                ? machineOwner.NormOfWeekHoursFixedValue
                : settings.TimeReminderWeekMinimumHours / 60.0;

            // Steps back to the latest configured start day, today included. Example: with start
            // day 0 (Monday), a Wednesday gives the Monday two days earlier. The time of day is
            // kept.
            var firstReminderForWeek = DateTime.Now;
            while (firstReminderForWeek.DayOfWeek != weekReminderDayOfWeek)
            {
                firstReminderForWeek = firstReminderForWeek.AddDays(-1);
            }

            // Moved back to its own start day in the same way, so comparing the two days tells
            // whether this reminder week was already shown. MinValue is left as it is, because
            // stepping back from it would throw.
            var lastDisplayedWeek = _sharedPreferences.TimeInputRemindersWeekReminderDisplayed;
            if (lastDisplayedWeek != DateTime.MinValue)
            {
                while (lastDisplayedWeek.DayOfWeek != weekReminderDayOfWeek)
                {
                    lastDisplayedWeek = lastDisplayedWeek.AddDays(-1);
                }
            }

            var displayedFirstWeekAlled =
                firstReminderForWeek.IsSameDay(lastDisplayedWeek);
            var displayNotificationHourStartTime = DateTime.Now.TimeOfDay >=
                                                   settings.TimeReminderFirstTimeDateTime.TimeOfDay;
            var dayIsEnabled = GetDayIsEnabledForWeeklyReminder(settings, DateTime.Now);

            // On the configured last reminder day, the window closes at
            // TimeReminderWeekLastReminderDateTime instead of the daily last time.
            var displayNotificationHourEndTime =
                DateTime.Now.TimeOfDay <=
                (DateTime.Now.DayOfWeek == weekReminderLastDayOfWeek
                    ? settings.TimeReminderWeekLastReminderDateTime.TimeOfDay
                    : settings.TimeReminderLastTimeDateTime.TimeOfDay);

            if (!displayedFirstWeekAlled &&
                dayIsEnabled &&
                displayNotificationHourStartTime &&
                displayNotificationHourEndTime)
            {
                // Both totals are looked up relative to the current week's start day.
                var registeredHours =
                    _timeInputNotificationManager.GetRegisteredHoursForLastBusinessWeek(firstReminderForWeek);
                var unsyncedHours =
                    _timeInputNotificationManager.GetUnsyncedHoursForLastBusinessWeek(firstReminderForWeek);

                if (registeredHours < normWeekHours)
                {
                    var postponedReminder = _sharedPreferences.TimeInputRemindersWeekReminderPostponedUntilTime;
                    // A postponed time counts only if it was set for today. Only its time of day
                    // is used.
                    var dt = (postponedReminder.IsSameDay(DateTime.Now)
                        ? postponedReminder.TimeOfDay
                        : settings.TimeReminderFirstTimeDateTime.TimeOfDay);

                    // Schedules when the chosen time is more than about a second ahead, or when
                    // the app is in the background; otherwise the popup is shown now. Example: at
                    // 09:00 with a first time of 10:00, a 10:00 reminder is scheduled, and at
                    // 11:00 the popup appears at once. In the background with a passed time,
                    // neither a timer nor a notification is set, and the reminder is only stored.
                    if (dt > DateTime.Now.AddSeconds(1).TimeOfDay || !App.Current.IsAppInForeground)
                    {
                        var newDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                            dt.Hours, dt.Minutes, dt.Seconds);

                        var newReminder = new ReminderData(
                            _sharedPreferences.GetTimeInputReminderWeekNextId(),
                            newDateTime,
                            registeredHours,
                            false,
                            GetWeekReminderPeriod(firstReminderForWeek));

                        ScheduleCheckForChanges(newDateTime);
                        ScheduleNotification(newReminder);

                        var reminders = _sharedPreferences.TimeInputReminders;
                        reminders.Add(newReminder);
                        _sharedPreferences.TimeInputReminders = reminders;
                    }
                    else
                    {
                        // Id 0 is passed because this popup has no stored reminder.
                        ShowDialogAsync<WeeklyTimeInputNotificationViewModel>(0, registeredHours,
                            GetWeekReminderPeriod(firstReminderForWeek));
                    }
                }
                else if (unsyncedHours > 0 && !string.IsNullOrEmpty(settings.TimeReminderSyncMessage))
                {
                    if (_sharedPreferences.TimeReminderSyncAlarmLastDisplayDate.Date != DateTime.Now.Date)
                    {
                        _sharedPreferences.ShowTimeReminderSyncAlarm = true;
                        _sharedPreferences.TimeReminderSyncAlarmLastDisplayDate = DateTime.Now.Date;
                        _sharedPreferences.SyncFailedNotificationTimeStart = DateTime.MinValue;
                    }
                }
            }

            // The next start day strictly after this week's, which is always seven days later.
            var nextDisplayOfWeek = firstReminderForWeek.AddDays(1);
            while (nextDisplayOfWeek.DayOfWeek != weekReminderDayOfWeek)
            {
                nextDisplayOfWeek = nextDisplayOfWeek.AddDays(1);
            }

            // Hours are looked up relative to next week's start day. A reminder at the configured
            // first time of that day is scheduled only when the total is below the norm, and no
            // timer is set for it here.
            var registeredHoursForLastWeek =
                _timeInputNotificationManager.GetRegisteredHoursForLastBusinessWeek(nextDisplayOfWeek);
            if (registeredHoursForLastWeek < normWeekHours)
            {
                var newReminder = new ReminderData(
                    _sharedPreferences.GetTimeInputReminderWeekNextId(),
                    new DateTime(
                        nextDisplayOfWeek.Year,
                        nextDisplayOfWeek.Month,
                        nextDisplayOfWeek.Day,
                        settings.TimeReminderFirstTimeDateTime.Hour,
                        settings.TimeReminderFirstTimeDateTime.Minute,
                        settings.TimeReminderFirstTimeDateTime.Second),
                    registeredHoursForLastWeek,
                    false,
                    GetWeekReminderPeriod(nextDisplayOfWeek));

                ScheduleNotification(newReminder);

                var reminders = _sharedPreferences.TimeInputReminders;
                reminders.Add(newReminder);
                _sharedPreferences.TimeInputReminders = reminders;
            }
        }

        /// <summary>
        /// GetWeekReminderPeriod - Formats the period display text for a date week
        /// "2018-08-06 - 2018-08-12"
        /// </summary>
        private string GetWeekReminderPeriod(DateTime inspectedDay)
        {
            // Going back seven days and then forward to a Monday gives the Monday of the previous
            // week when inspectedDay is a Monday, and the Monday of the same week otherwise. The
            // range ends the day before inspectedDay. Example: a Wednesday gives Monday to Tuesday
            // of that week.
            var dayIterator = inspectedDay.AddDays(-7);

            //Mondays are first day of week
            while (dayIterator.DayOfWeek != DayOfWeek.Monday)
                dayIterator = dayIterator.AddDays(1);

            var lastDayOfWeek = inspectedDay.AddDays(-1);
            return $"{dayIterator.ToShortDateString()} - {lastDayOfWeek.ToShortDateString()}";
        }

        /// <summary>
        /// Null reminders and reminders that are not in the future are ignored. The message text
        /// comes from the daily or weekly provider, chosen by IsDayReminder.
        /// </summary>
        public void ScheduleNotification(ReminderData reminder)
        {
            if (reminder == null || reminder.NotificationDateTime <= DateTime.Now)
                return; //Null or dead reminders are unwanted

            var message = reminder.IsDayReminder
                ? (_notificationMessageProvider.GetNotificationMessage<DailyTimeInputNotificationViewModel>(
                    reminder.RegisteredHours, reminder.Period))
                : (_notificationMessageProvider.GetNotificationMessage<WeeklyTimeInputNotificationViewModel>(
                    reminder.RegisteredHours, reminder.Period));

            // The native notification fires one minute after the stored reminder time. The stored
            // time itself is not changed.
            var dt = reminder.NotificationDateTime.AddMinutes(1);
            Logger.Info($"TIR scheduled Id:{reminder.Id} Time:{dt}, message {message}");
            _localNotificationService.Show(
                SharedStrings.TimeInputNotification_Title,
                message,
                reminder.Id,
                dt,
                NotificationType.TimeInputReminder);
        }

        /// <summary>
        /// Both kinds need displayTime to be strictly after the reminder time, on an enabled day,
        /// and inside the inclusive window that starts at the first reminder time. Weekly reminders
        /// also need the day to lie in the week reminder range, and on the last reminder day their
        /// window closes at TimeReminderWeekLastReminderDateTime.
        /// </summary>
        public bool CanDisplayNotificationOnTime(DateTime displayTime, ReminderData reminder, Settings settings)
        {
            if (reminder.IsDayReminder)
            {
                return GetDayIsEnabled(settings, displayTime.DayOfWeek)
                       && displayTime > reminder.NotificationDateTime
                       && GetTimeIsAvailableForNotification(
                           displayTime.TimeOfDay,
                           settings.TimeReminderFirstTimeDateTime.TimeOfDay,
                           settings.TimeReminderLastTimeDateTime.TimeOfDay);
            }
            else
            {
                var lastDisplayTime =
                    displayTime.DayOfWeek == GetReminderDay(settings.TimeReminderWeekLastReminderDay)
                        ? settings.TimeReminderWeekLastReminderDateTime.TimeOfDay
                        : settings.TimeReminderLastTimeDateTime.TimeOfDay;

                return GetDayIsEnabledForWeeklyReminder(settings, displayTime)
                       && displayTime > reminder.NotificationDateTime
                       && GetTimeIsAvailableForNotification(
                           displayTime.TimeOfDay,
                           settings.TimeReminderFirstTimeDateTime.TimeOfDay,
                           lastDisplayTime);
            }
        }

        /// <summary>
        /// Queues the popup with the presenter instead of showing it at once. When the presenter
        /// runs the queued action, the view model receives the id, hours and period as navigation
        /// data.
        /// </summary>
        private void ShowDialogAsync<TTimeInputViewModel>(int reminderId, double hours, string period)
            where TTimeInputViewModel : TimeInputNotificationViewModel
        {
            _notificationPresenterService.SubscribeToExecution(async () =>
            {
                var navigationData = new TimeInputNotificationViewModel.NavigationData(reminderId, hours, period);

                await _dialogService.ShowPopupAsync<TTimeInputViewModel, TimeInputNotificationViewModel.NavigationData>(
                    navigationData,
                    PopupStyles.AutoModal(), true);
            });
        }

        /// <summary>
        /// A day is enabled only when its flag equals 1. Any other value disables it.
        /// </summary>
        private bool GetDayIsEnabled(Settings settings, DayOfWeek inspectedDay)
        {
            switch (inspectedDay)
            {
                case DayOfWeek.Monday:
                    return settings.TimeReminderDailyMonday == 1;
                case DayOfWeek.Tuesday:
                    return settings.TimeReminderDailyTuesday == 1;
                case DayOfWeek.Wednesday:
                    return settings.TimeReminderDailyWednesday == 1;
                case DayOfWeek.Thursday:
                    return settings.TimeReminderDailyThursday == 1;
                case DayOfWeek.Friday:
                    return settings.TimeReminderDailyFriday == 1;
                case DayOfWeek.Saturday:
                    return settings.TimeReminderDailySaturday == 1;
                case DayOfWeek.Sunday:
                    return settings.TimeReminderDailySunday == 1;
            }

            // Reached only for values outside the defined DayOfWeek members.
            return false;
        }

        /// <summary>
        /// Requires the daily flag first. It then checks whether the day lies in the range from
        /// TimeReminderWeekStartDay to TimeReminderWeekLastReminderDay, where 0 is Monday and 6 is
        /// Sunday, wrapping past Sunday when the start is after the last. Example: with start 4
        /// (Friday) and last 1 (Tuesday), the first loop matches Saturday and Sunday, the second
        /// loop matches Monday, the last-day check matches Tuesday, and Wednesday matches nothing.
        /// </summary>
        private bool GetDayIsEnabledForWeeklyReminder(Settings settings, DateTime displayTime)
        {
            if (!GetDayIsEnabled(settings, displayTime.DayOfWeek))
                return false;

            var weekReminderDayOfWeek = GetReminderDay(settings.TimeReminderWeekStartDay);
            if (weekReminderDayOfWeek == displayTime.DayOfWeek)
                return true;

            var weekReminderLastDayOfWeek = GetReminderDay(settings.TimeReminderWeekLastReminderDay);
            if (weekReminderLastDayOfWeek == displayTime.DayOfWeek)
                return true;

            var weekReminderDayOfWeekInt = settings.TimeReminderWeekStartDay + 1;

            if (settings.TimeReminderWeekStartDay > settings.TimeReminderWeekLastReminderDay)
            {
                for (var i = weekReminderDayOfWeekInt; i <= 6; i++)
                {
                    if (GetReminderDay(i) == displayTime.DayOfWeek)
                    {
                        return true;
                    }
                }

                weekReminderDayOfWeekInt = 0;
            }

            for (var i = weekReminderDayOfWeekInt; i < settings.TimeReminderWeekLastReminderDay; i++)
            {
                if (GetReminderDay(i) == displayTime.DayOfWeek)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inclusive at both ends, so a window whose minimum is after its maximum never matches.
        /// </summary>
        private bool
            GetTimeIsAvailableForNotification(TimeSpan timeSpan, TimeSpan minTime, TimeSpan maxTime) =>
            timeSpan >= minTime && timeSpan <= maxTime;

        /// <summary>
        /// Settings number the days 0 for Monday through 6 for Sunday, unlike DayOfWeek, where
        /// Sunday is 0. Any other value throws ArgumentException.
        /// </summary>
        public static DayOfWeek GetReminderDay(int day)
        {
            switch (day)
            {
                case 0:
                    return DayOfWeek.Monday;
                case 1:
                    return DayOfWeek.Tuesday;
                case 2:
                    return DayOfWeek.Wednesday;
                case 3:
                    return DayOfWeek.Thursday;
                case 4:
                    return DayOfWeek.Friday;
                case 5:
                    return DayOfWeek.Saturday;
                case 6:
                    return DayOfWeek.Sunday;
                default:
                    throw new ArgumentException("The specified number cannot be converted to type: System.DayOfWeek");
            }
        }
    }
}
