/*
 * View model for the weekly time-input reminder, mirroring the daily one but using the weekly
 * settings. It builds the reminder text from the weekly message. It also records in shared
 * preferences when the weekly reminder was confirmed or until when it is postponed.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.TimeInputNotification;
using System;

namespace NorbeVio.Content.TimeInputNotification.Weekly
{
  public class WeeklyTimeInputNotificationViewModel : TimeInputNotificationViewModel
  {
    public WeeklyTimeInputNotificationViewModel(ITimeInputNotificationService timeInputNotificationService,
      ITimeInputNotificationManager timeInputNotificationManager,
      ISharedPreferences sharedPreferences, IDialogService dialogService,
      ISettingsManager settingsManager)
      : base(timeInputNotificationService, timeInputNotificationManager, dialogService, settingsManager,
        sharedPreferences)
    {
    }

    /// <summary>
    /// Passes the configured weekly message, the localized default weekly text, the hours and the
    /// period to the base GetMessageText.
    /// </summary>
    public override string GetMessage(double hours, string period)
    {
      return GetMessageText(_settingsManager.GetSettings().TimeReminderWeekMessage,
        SharedStrings.TimeInputNotification_DefaultWeeklyMessage, hours, period);
    }

    /// <summary>
    /// Records the current time as the moment the weekly reminder was last shown and confirmed.
    /// </summary>
    public override void Save_OkCommand()
    {
      _sharedPreferences.TimeInputRemindersWeekReminderDisplayed = DateTime.Now;
    }

    public override async void
      Save_PostponeCommand()
    {
      // The delay is the time-of-day part of the repeat setting, so 02:00 at 09:15 postpones until
      // 11:15; the notification service is then asked to check for changes.
      _sharedPreferences.TimeInputRemindersWeekReminderPostponedUntilTime =
        DateTime.Now + _settingsManager.GetSettings()
          .TimeReminderRepeatAfterDateTime.TimeOfDay;
      await TimeInputNotificationService.CheckForChanges();
    }
  }
}
