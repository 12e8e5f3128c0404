/*
 * Helpers for hours-and-costs entries: lower and upper date bounds derived from reminder settings
 * and a salary code, and copying of grouping and driver-log values onto a HoursAndCost model. Both
 * date methods return null when no bound applies.
 */
using System;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Core;
using NorbeVio.Services.TimeInputNotification;
using GroupingValueModel = NorbeVio.Controls.Form.Groupings.GroupingValueModel;

namespace NorbeVio.Shared
{
    public static class HoursAndCostsHelper
    {
        /// <summary>
        /// Returns the most recent start-of-week day, today included, once this week's last
        /// reminder has passed; returns null when the two restriction flags are not both 1 or that
        /// deadline is still ahead.
        /// </summary>
        public static DateTime? GetMinimumDate(ISettingsManager settingsManager)
        {
            var settings = settingsManager.GetSettings();
            if (settings.TimeReminderActivate == 1 && settings.TimeReminderWeekRestrictAfterLast == 1)
            {
                DateTime lastReminderTime = DateHelper.GetDateTime(settings.TimeReminderWeekLastReminderTime);
                DayOfWeek startDay = TimeInputNotificationService.GetReminderDay(settings.TimeReminderWeekStartDay);
                DayOfWeek currentDay = DateTime.Today.DayOfWeek;
                DayOfWeek currentTime = TimeInputNotificationService.GetReminderDay(settings.TimeReminderWeekLastReminderDay);

                // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the numeric check means today
                // is not past the last reminder day; a Sunday reminder day always passes it.
                bool shouldUseLastReminderTime = currentDay <= currentTime || currentTime == DayOfWeek.Sunday;
                // The last reminder day has not passed yet this week, unless today is Sunday in a week starting on Monday
                // with the last reminder on another day.
                bool shouldMoveToStartDay;
                if (shouldUseLastReminderTime)
                {
                    shouldMoveToStartDay = (currentDay == DayOfWeek.Sunday && currentTime != DayOfWeek.Sunday && startDay == DayOfWeek.Monday)
                        // Or we're on the last reminder day after the reminder time
                        || (currentDay == currentTime && DateTime.Now.TimeOfDay > lastReminderTime.TimeOfDay);
                }
                else
                {
                    shouldMoveToStartDay = true;
                }

                // Example: week starting Monday, last reminder Friday 16:00. On Wednesday nothing
                // moves and null is returned; on Saturday (6 > 5), or on Friday after 16:00, the
                // loop walks back to Monday, which becomes the minimum.
                if (shouldMoveToStartDay)
                {
                    DateTime minimumDate;
                    // Steps back one day at a time and ends within seven steps, because every
                    // weekday recurs.
                    for (minimumDate = DateTime.Now.Date; startDay != minimumDate.DayOfWeek; minimumDate = minimumDate.AddDays(-1))
                    {
                        continue;
                    }

                    return minimumDate;
                }
            }

            return null;
        }

        public static DateTime? GetMaximumDate(SalaryCode salaryCode)
        {
            if (salaryCode == null)
                return null;

            return GetMaximumDate(salaryCode.MaxWeekForward);
        }

        /// <summary>
        /// Adds whole weeks to the current moment and keeps the time of day, e.g. 2 gives now plus
        /// 14 days.
        /// </summary>
        public static DateTime? GetMaximumDate(int maxWeekForward)
        {
            return DateTime.Now.AddDays(7 * maxWeekForward);
        }

        /// <summary>
        /// A disabled level or a null value stores an empty string; descriptions are looked up from
        /// that stored value, so they come out empty too.
        /// </summary>
        public static void ApplyGroupings(HoursAndCost model, GroupingsEditorPropertyModel groupingsBindableModel)
        {
            model.Grouping1 = groupingsBindableModel.GroupingsSettings.Level1Enabled ? groupingsBindableModel.Level1Value ?? string.Empty : string.Empty;
            model.Grouping2 = groupingsBindableModel.GroupingsSettings.Level2Enabled ? groupingsBindableModel.Level2Value ?? string.Empty : string.Empty;
            model.Grouping3 = groupingsBindableModel.GroupingsSettings.Level3Enabled ? groupingsBindableModel.Level3Value ?? string.Empty : string.Empty;

            model.Grouping1Description = GetGroupingDescription(groupingsBindableModel.GroupingsSettings.PossibleValuesListLevel1, model.Grouping1) ?? string.Empty;
            model.Grouping2Description = GetGroupingDescription(groupingsBindableModel.GroupingsSettings.PossibleValuesListLevel2, model.Grouping2) ?? string.Empty;
            model.Grouping3Description = GetGroupingDescription(groupingsBindableModel.GroupingsSettings.PossibleValuesListLevel3, model.Grouping3) ?? string.Empty;
        }

        /// <summary>
        /// Matches Value exactly; an empty value, or one missing from the list, yields null, which
        /// ApplyGroupings turns into an empty string.
        /// </summary>
        private static string GetGroupingDescription(System.Collections.Generic.List<GroupingValueModel> valuesList, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return valuesList.Find(g => g.Value == value)?.Description;
        }

        /// <summary>
        /// Purpose is always copied; route, bad-road, comment, trailer and passenger fields are
        /// copied only when applyPrivateTripFields is set.
        /// </summary>
        public static void ApplyDriverLog(HoursAndCost model, DriverLogMainParams parameters, bool applyPrivateTripFields)
        {
            model.Purpose = parameters.Purpose;

            if (applyPrivateTripFields)
            {
                model.FromAddress = parameters.FromAddress;
                model.ToAddress = parameters.ToAddress;
                // BadRoad is a 0/1 flag derived from a positive kilometre count.
                model.BadRoad = parameters.BadRoadKm > 0 ? 1 : 0;
                model.BadRoadKm = parameters.BadRoadKm;
                model.DriverLogInfo = parameters.Comment;
                model.TrailerComment = parameters.TrailerComment;
                model.TrailerKm = parameters.TrailerKm;
                model.Trailer = parameters.Trailer;
                model.PassengerCount = parameters.PassengerCount;
                model.PassengerListKm = parameters.PassengerListKm;
            }
        }
    }
}
