/*
 * View model for the daily time-input reminder. It builds the reminder text from the daily message
 * in settings. It also records in shared preferences when the reminder was acknowledged or until
 * when it is postponed.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.TimeInputNotification;
using System;

namespace NorbeVio.Content.TimeInputNotification.Daily
{
  public class DailyTimeInputNotificationViewModel : TimeInputNotificationViewModel
  {
    public DailyTimeInputNotificationViewModel(ITimeInputNotificationService timeInputNotificationService,
      ITimeInputNotificationManager timeInputNotificationManager,
      ISharedPreferences sharedPreferences, IDialogService dialogService,
      ISettingsManager settingsManager)
      : base(timeInputNotificationService, timeInputNotificationManager, dialogService, settingsManager,
        sharedPreferences)
    {
    }

    /// <summary>
    /// Passes the configured daily message, the localized default daily text, the hours and the
    /// period to the base GetMessageText.
    /// </summary>
    public override string GetMessage(double hours, string period)
    {
      return GetMessageText(_settingsManager.GetSettings().TimeReminderDayMessage,
        SharedStrings.TimeInputNotification_DefaultDailyMessage, hours, period);
    }

    /// <summary>
    /// Records the current time as the moment the daily reminder was last shown and confirmed.
    /// </summary>
    public override void Save_OkCommand()
    {
      _sharedPreferences.TimeInputRemindersDayReminderDisplayed = DateTime.Now;
    }

    public override async void
      Save_PostponeCommand()
    {
      // Only the time-of-day part of the repeat setting serves as the delay; with 01:30 at 14:00
      // the reminder is postponed until 15:30, and the notification service is then asked to check
      // for changes.
      _sharedPreferences.TimeInputRemindersDayReminderPostponedUntilTime =
        DateTime.Now + _settingsManager.GetSettings()
          .TimeReminderRepeatAfterDateTime.TimeOfDay;
      await TimeInputNotificationService.CheckForChanges();
    }
  }
}
