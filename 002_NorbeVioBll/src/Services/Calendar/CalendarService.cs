/*
 * Mirrors appointments into a device calendar named "Handyman" through the Plugin.Calendars API.
 * It also keeps a local table that links each appointment id to the calendar event id holding it.
 * InitializeCalendar checks permission, then finds or creates the calendar and stores its id in
 * shared preferences, which the other methods read. PopulateCalendar writes every appointment in a
 * window from one year back to three years ahead, and AddOrUpdateEventAsync and
 * AddOrUpdateEventsForOrderAsync handle single appointments. ClearCalendarAsync removes events but
 * keeps recently finished order appointments, and user settings decide whether personal
 * appointments and order tasks are shown and whether a reminder alarm is added.
 */
namespace NorbeVio.Bll.Services.Calendar
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Core;
    using Core.Extensions;
    using Core.Helpers;
    using Core.Logging;
    using Dal.Core;
    using Dal.Enums;
    using Interfaces;
    using Models;
    using Plugin.Calendars;
    using Plugin.Calendars.Abstractions;
    using SharedPreferences;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Dal.Models;
    using Converters;
    using Enums;
    #endregion

    public class CalendarService : ICalendarService
    {
        private readonly ILocalAppointmentManager _localAppointmentManager;
        private readonly IAppointmentsForCalendarUpdateManager _appointmentsForCalendarUpdateManager;
        private readonly IAppointmentManager _appointmentManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Bounds of the sync window, used both for reading appointments to write and for finding
        /// events to delete.
        /// </summary>
        private readonly DateTime _minDateTime;
        private readonly DateTime _maxDateTime;

        public CalendarService(ILocalAppointmentManager localAppointmentManager,
                               IAppointmentsForCalendarUpdateManager appointmentsForCalendarUpdateManager,
                               IAppointmentManager appointmentManager,
                               ISettingsManager settingsManager,
                               ISharedPreferences sharedPreferences)
        {
            _localAppointmentManager = localAppointmentManager;
            _appointmentsForCalendarUpdateManager = appointmentsForCalendarUpdateManager;
            _appointmentManager = appointmentManager;
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;

            #region sync parameters

            // The window is fixed when the service is built, so a long-lived instance keeps using
            // the dates from that moment.
            _minDateTime = DateTime.Now.AddYears(-1);
            _maxDateTime = DateTime.Now.AddYears(3);

            #endregion
        }

        /// <summary>
        /// Permission to read and write to the calendar
        /// </summary>
        /// <returns>Task</returns>
        public async Task<bool> IsPermissionGrantedAsync()
        {
            // On UWP there is no permission prompt here: permission counts as granted when listing
            // calendars succeeds, and any exception counts as denied.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.UWP)
            {
                try
                {
                    await CrossCalendars.Current.GetCalendarsAsync();

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            // Write permission is requested first, and read permission is only requested once
            // write has been granted.
            var writeStatus = await PermissionsHelper.CheckAndRequestAsync<Permissions.CalendarWrite>();

            if (!writeStatus)
            {
                return false;
            }

            var status = await PermissionsHelper.CheckAndRequestAsync<Permissions.CalendarRead>();

            return status;
        }

        /// <summary>
        /// Checks if calendar with specified ID exists
        /// </summary>
        /// <param name="calendarId">Calendar ID</param>
        /// <returns>Calendar is exists</returns>
        public async Task<bool> IsCalendarExistsAsync(string calendarId)
        {
            // Returns true only when the plugin finds a calendar for the id.
            var calendar = await CrossCalendars.Current.GetCalendarByIdAsync(calendarId);
            return calendar != null;
        }

        /// <summary>
        /// Creates calendar if not exists
        /// </summary>
        /// <returns>Calendar ID</returns>
        public async Task<string> CreateCalendarAsync()
        {
            // Calendars are matched by the name "Handyman" only.
            var handymanCalendar = (await CrossCalendars.Current.GetCalendarsAsync()).Where(x => x.Name == "Handyman").ToList();
            if (handymanCalendar.Any())
            {
                var existingCalendar = handymanCalendar.First();
                // When several calendars share the name, the first is kept and the rest are
                // deleted, so repeated runs end with a single calendar.
                var otherCalendars = handymanCalendar.Except(new[] { existingCalendar });
                foreach (var calendar in otherCalendars)
                {
                    await CrossCalendars.Current.DeleteCalendarAsync(calendar);
                }

                return existingCalendar.ExternalID;
            }

            // The colour comes from the application resource "OrangeBackgroundColor"; the lookup
            // or the Color cast throws if that resource is missing or of another type.
            var cal = new Plugin.Calendars.Abstractions.Calendar()
            {
                Name = "Handyman",
                AccountName = "Handyman",
                Color = $"{((Color)Application.Current.Resources["OrangeBackgroundColor"]).ToHex()}"
            };

            await CrossCalendars.Current.AddOrUpdateCalendarAsync(cal);

            // ExternalID is read after AddOrUpdateCalendarAsync, the call that saves the new
            // calendar.
            return cal.ExternalID;
        }

        /// <summary>
        /// Delete appointments from the calendar, keeping recently finished order appointments
        /// </summary>
        /// <returns>Task</returns>
        public async Task ClearCalendarAsync(bool firstSyncForClient)
        {
            // Without a stored calendar id the method returns at once and leaves even the local
            // table untouched.
            if (_sharedPreferences.CalendarLocalId == null)
            {
                return;
            }

            var calendar = await CrossCalendars.Current.GetCalendarByIdAsync(_sharedPreferences.CalendarLocalId);

            if (calendar != null)
            {
                if (firstSyncForClient)
                {
                    // On a client's first sync the local links are wiped first, so the loop below
                    // keeps nothing and the second pass deletes every event in the window.
                    _localAppointmentManager.Clear();
                }

                var keptAppointments = new List<LocalAppointmentModel>();
                var now = DateTime.Now;
                // The keep period is a number of days taken from settings; for example, a value of
                // 7 keeps finished appointments for 7 days.
                var keepTime = TimeSpan.FromDays(_sharedPreferences.NotificationKeepAppointmentsDaysCount);
                foreach (var appointment in _localAppointmentManager.GetAll())
                {
                    try
                    {
                        // An appointment is kept only when it is an order appointment with a
                        // positive id, no longer appears in the update table, and finished no more
                        // than the keep period ago. For example, with 7 days kept, one that
                        // finished 3 days ago stays and one that finished 10 days ago is removed
                        // below.
                        if (appointment.IsOrderAppointment &&
                            appointment.AppointmentId > 0 &&
                            !_appointmentsForCalendarUpdateManager.IsAppointmentExists(appointment.AppointmentId) &&
                            now - appointment.FinishDateTime <= keepTime)
                        {
                            if (appointment.FinishDateTime == DateTime.MinValue)
                            {
                                appointment.FinishDateTime = now;
                                _localAppointmentManager.AddOrUpdateLocalAppointment(appointment);
                            }
                            keptAppointments.Add(appointment);
                            continue;
                        }

                        // Appointments that are not kept lose their calendar event, if it still
                        // exists, and their local link is removed in either case.
                        var calendarEvent = await CrossCalendars.Current.GetEventByIdAsync(appointment.LocalId);
                        if (calendarEvent != null)
                        {
                            await CrossCalendars.Current.DeleteEventAsync(calendar, calendarEvent);
                        }

                        _localAppointmentManager.DeleteByAppointmentId(appointment.AppointmentId);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one appointment is logged, and the loop moves on to the
                        // next.
                        Logger.Warning($"Calendar:SyncAppointmentsFromCalendarToDatabaseAsync ({appointment.AppointmentId})", ex);
                    }
                }

                // The second pass deletes every event in the window whose id matches no kept
                // appointment, including events the local table does not know, and drops any local
                // link to them.
                var calendarEvents = await CrossCalendars.Current.GetEventsAsync(calendar, _minDateTime, _maxDateTime);
                foreach (var calendarEvent in calendarEvents)
                {
                    try
                    {
                        if (keptAppointments.All(x => x.LocalId != calendarEvent.ExternalID))
                        {
                            await CrossCalendars.Current.DeleteEventAsync(calendar, calendarEvent);
                            var localAppointment = _localAppointmentManager.GetByLocalId(calendarEvent.ExternalID);
                            if (localAppointment != null)
                            {
                                _localAppointmentManager.DeleteByAppointmentId(localAppointment.AppointmentId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warning($"Calendar:SyncAppointmentsFromCalendarToDatabaseAsync ({calendarEvent.Name})", ex);
                    }
                }
            }
            else
            {
                // When the stored calendar no longer exists there are no events to delete, so only
                // the local links are cleared.
                _localAppointmentManager.Clear();
            }
        }

        /// <summary>
        /// Delete appointment from the calendar
        /// </summary>
        /// <param name="idAppointment">Appointment ID</param>
        /// <returns>Task</returns>
        private async Task DeleteAppointment(int idAppointment)
        {
            // Without a local link the event id is unknown, so there is nothing to delete.
            var localAppointment = _localAppointmentManager.GetByAppointmentId(idAppointment);
            if (localAppointment == null)
            {
                return;
            }

            var calendar = await CrossCalendars.Current.GetCalendarByIdAsync(_sharedPreferences.CalendarLocalId);
            var calendarEvent = await CrossCalendars.Current.GetEventByIdAsync(localAppointment.LocalId);
            if (calendarEvent != null)
            {
                await CrossCalendars.Current.DeleteEventAsync(calendar, calendarEvent);
            }

            // The local link is removed even when the event was already gone from the calendar.
            _localAppointmentManager.DeleteByAppointmentId(localAppointment.AppointmentId);
        }

        /// <summary>
        /// Add or update order appointments to calendar
        /// </summary>
        /// <param name="idOrder">Order ID</param>
        /// <returns>Task</returns>
        public async Task AddOrUpdateEventsForOrderAsync(int idOrder)
        {
            var tasks = _appointmentManager.GetTasksByOrderId(idOrder);
            foreach (var task in tasks)
            {
                // Tasks flagged Delete are removed, and all others go through
                // AddOrUpdateEventAsync, which reloads the appointment and applies the user's
                // settings itself.
                if (task.ChangeFlag == AppointmentChangeFlag.Delete)
                {
                    await DeleteAppointment(task.IdAppointment);
                }
                else
                {
                    await AddOrUpdateEventAsync(task.IdAppointment);
                }
            }
        }

        /// <summary>
        /// Add or update appointment to calendar
        /// </summary>
        /// <param name="idAppointment">Appointment ID</param>
        /// <returns>Task</returns>
        public async Task AddOrUpdateEventAsync(int idAppointment)
        {
            // Permission is checked on every call, which may prompt the user.
            if (!await IsPermissionGrantedAsync())
            {
                return;
            }

            Plugin.Calendars.Abstractions.Calendar calendar = null;

            // A failing calendar lookup is treated like a missing calendar, and the method returns
            // without doing anything.
            try
            {
                calendar = await CrossCalendars.Current.GetCalendarByIdAsync(_sharedPreferences.CalendarLocalId);
            }
            catch (Exception)
            {
                calendar = null;
            }

            if (calendar == null)
            {
                return;
            }

            var appointment = _appointmentsForCalendarUpdateManager.GetAppointment(idAppointment);
            if (appointment == null)
            {
                return;
            }

            // OrderId 0 marks a personal appointment, and these are skipped when the
            // personal-appointments setting is off.
            if (!_sharedPreferences.NotificationCalendarPersonalAppointments && appointment.OrderId == 0)
            {
                return;
            }

            // The Delete flag is checked before the order-task setting, so deletions still go
            // through while order tasks are hidden.
            if (appointment.ChangeFlag == AppointmentChangeFlag.Delete)
            {
                await DeleteAppointment(appointment.AppointmentId);
                return;
            }

            // The stored integer setting is cast to the enum: None hides order appointments, and
            // AppointmentAndAlarm also adds a reminder to them.
            var orderNotificationType = (CalendarOrderTasksNotificationType) _sharedPreferences.NotificationCalendarOrderTasks;

            if (orderNotificationType == CalendarOrderTasksNotificationType.None && appointment.OrderId != 0)
            {
                return;
            }

            // Personal appointments always get a reminder, while order appointments get one only
            // with AppointmentAndAlarm.
            var shouldCreateReminder = appointment.OrderId == 0 || orderNotificationType == CalendarOrderTasksNotificationType.AppointmentAndAlarm;

            CalendarEvent calendarEvent = default;
            // If the appointment is already linked, its event is fetched so that
            // CreateCalendarEvent fills that object in place. If the lookup throws
            // ArgumentException, the error is logged and a new event is built instead.
            var localAppointment = _localAppointmentManager.GetByAppointmentId(idAppointment);
            if (localAppointment != null)
            {
                try
                {
                    calendarEvent = await CrossCalendars.Current.GetEventByIdAsync(localAppointment.LocalId);
                }
                catch (ArgumentException ex)
                {
                    Logger.Warning(ex);
                }
            }

            calendarEvent = CreateCalendarEvent(appointment, shouldCreateReminder, calendarEvent);

            try
            {
                await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, calendarEvent);

                // The local record stores 1 for order appointments and 0 for personal ones,
                // together with the event's ExternalID and the finish date that ClearCalendarAsync
                // later uses.
                var isOrderAppointment = appointment.OrderId == 0 ? 0 : 1;
                var appointmentModel = new LocalAppointmentModel(appointment.AppointmentId, calendarEvent.ExternalID, appointment.FinishDate, isOrderAppointment);
                _localAppointmentManager.AddOrUpdateLocalAppointment(appointmentModel);
            }
            catch (ArgumentException ex)
            {
                Logger.Warning(ex);
            }
        }

        /// <summary>
        /// Create new calendar if did not exists
        /// </summary>
        /// <returns>Whether the calendar is ready</returns>
        public async Task<bool> InitializeCalendar()
        {
            if (!await IsPermissionGrantedAsync())
            {
                return false;
            }

            try
            {
                // A calendar is created when no id is stored or when the stored id no longer
                // resolves. CreateCalendarAsync reuses an existing "Handyman" calendar, so this
                // does not produce duplicates.
                var localCalendarId = _sharedPreferences.CalendarLocalId;
                if (string.IsNullOrEmpty(localCalendarId))
                {
                    localCalendarId = await CreateCalendarAsync();
                    _sharedPreferences.CalendarLocalId = localCalendarId;
                }
                else
                {
                    if (!await IsCalendarExistsAsync(localCalendarId))
                    {
                        localCalendarId = await CreateCalendarAsync();
                        _sharedPreferences.CalendarLocalId = localCalendarId;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error during setup is logged, and false tells the caller the calendar is not
                // ready.
                Logger.Error("Calendar initialization error", ex);
                return false;
            }

            return true;
        }

        public async Task PopulateCalendar()
        {
            // The calendar id read here is the one stored by InitializeCalendar.
            var calendar = await CrossCalendars.Current.GetCalendarByIdAsync(_sharedPreferences.CalendarLocalId);

            // The same setting filters as in AddOrUpdateEventAsync are applied to the whole list
            // at once: personal appointments go when the setting is off, and order appointments go
            // when the order-task setting is None.
            var appointments = _appointmentsForCalendarUpdateManager.GetAppointmentsInRange(_minDateTime, _maxDateTime);

            if (!_sharedPreferences.NotificationCalendarPersonalAppointments)
            {
                appointments.RemoveAll((x) => x.OrderId == 0);
            }

            var orderNotificationType = (CalendarOrderTasksNotificationType)_sharedPreferences.NotificationCalendarOrderTasks;

            if (orderNotificationType == CalendarOrderTasksNotificationType.None)
            {
                appointments.RemoveAll((x) => x.OrderId != 0);
            }

            foreach (var appointment in appointments)
            {
                await AddAppointmentToCalendar(calendar, appointment, orderNotificationType);
            }
        }

        /// <summary>
        /// Unlike AddOrUpdateEventAsync, an already linked event is deleted and a new one is added.
        /// The new event's ExternalID then replaces the old one in the local record.
        /// </summary>
        private async Task AddAppointmentToCalendar(Plugin.Calendars.Abstractions.Calendar calendar, AppointmentsForCalendarUpdateModel appointment, CalendarOrderTasksNotificationType orderNotificationType)
        {
            try
            {
                var localAppointment = _localAppointmentManager.GetByAppointmentId(appointment.AppointmentId);
                if (localAppointment != null)
                {
                    var oldEvent = await CrossCalendars.Current.GetEventByIdAsync(localAppointment.LocalId);
                    if (oldEvent != null)
                    {
                        await CrossCalendars.Current.DeleteEventAsync(calendar, oldEvent);
                    }
                }

                var shouldCreateReminder = appointment.OrderId == 0 || orderNotificationType == CalendarOrderTasksNotificationType.AppointmentAndAlarm;

                var calendarEvent = CreateCalendarEvent(appointment, shouldCreateReminder, null);

                await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, calendarEvent);

                var isOrderAppointment = appointment.OrderId == 0 ? 0 : 1;
                var appointmentModel = new LocalAppointmentModel(appointment.AppointmentId, calendarEvent.ExternalID, appointment.FinishDate, isOrderAppointment);
                _localAppointmentManager.AddOrUpdateLocalAppointment(appointmentModel);
            }
            catch (Exception ex)
            {
                // A failure is logged with the subject and only this appointment is skipped, so
                // PopulateCalendar carries on with the rest.
                Logger.Warning($"Calendar:AddAppointmentToCalendar ({appointment.Subject})", ex);
                return;
            }
        }

        /// <summary>
        /// Creates or fills a calendar event from the appointment
        /// </summary>
        private CalendarEvent CreateCalendarEvent(AppointmentsForCalendarUpdateModel model, bool shouldCreateReminder, CalendarEvent calendarEvent)
        {
            var startDateTime = Dal.Core.DateHelper.GetDateTime(model.StartDate);
            var finishDateTime = Dal.Core.DateHelper.GetDateTime(model.FinishDate);
            if (calendarEvent == null)
            {
                calendarEvent = new CalendarEvent();
            }
            calendarEvent.Start = startDateTime;
            calendarEvent.End = finishDateTime;
            // An event counts as all-day when it runs from 00:00 to 23:59. For example, a start at
            // 00:00 with a finish at 23:59 is all-day, while a start at 08:00 is a timed event.
            calendarEvent.AllDay = startDateTime.Hour == 0 && startDateTime.Minute == 0 && finishDateTime.Hour == 23 && finishDateTime.Minute == 59;
            if (model.OrderId != 0)
            {
                // The order label is OrderNumber, or the absolute order id when the number is
                // empty (an id of -42 shows as "42"), followed by the customer name. A non-empty
                // subject goes first with the label in parentheses, as in "Inspection (1234
                // Customer)".
                var orderText = (string.IsNullOrEmpty(model.OrderNumber) ? Math.Abs(model.OrderId).ToString() : model.OrderNumber) + " " + model.CustomerName;
                calendarEvent.Name = !string.IsNullOrEmpty(model.Subject) ? $"{model.Subject} ({orderText})" : orderText;
                // When the appointment has no location, one is built from the work location
                // fields, with the local VisPostnrForst setting passed to the formatter.
                calendarEvent.Location = !string.IsNullOrEmpty(model.Location) ? model.Location : TextFormatters.FormatAddress(model.WorkLocationName, model.WorkLocationAddress, model.WorkLocationStreet, model.WorkLocationAddress2, model.WorkLocationPostalCode, model.WorkLocationTown, _settingsManager.GetSettingsLocal().VisPostnrForst);
                calendarEvent.Description = !string.IsNullOrEmpty(model.Description) ? model.Description : BuildDescriptionText(model);
            }
            else
            {
                // Personal appointments take subject, location and description exactly as stored,
                // with no fallbacks.
                calendarEvent.Name = model.Subject;
                calendarEvent.Location = model.Location;
                calendarEvent.Description = model.Description;
            }
            // On Android, all-day events get one more minute at the end, so a 23:59 finish becomes
            // 00:00 on the next day.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (calendarEvent.AllDay)
                {
                    calendarEvent.End = calendarEvent.End.AddMinutes(1);
                }
            }
            // When no reminder is wanted, any reminders already on a reused event are left as they
            // are.
            if (shouldCreateReminder)
            {
                AddReminderToEvent(calendarEvent);
            }

            return calendarEvent;
        }

        /// <summary>
        /// Contact name, phone, mobile and e-mail are joined through AppendWithCommaSpace, and the
        /// order descriptions follow on a new line.
        /// </summary>
        private string BuildDescriptionText(AppointmentsForCalendarUpdateModel model)
        {
            var descriptionStringBuilder = new StringBuilder();
            TextFormatters.AppendWithCommaSpace(descriptionStringBuilder, model.ContactName);
            TextFormatters.AppendWithCommaSpace(descriptionStringBuilder, model.ContactPhone);
            TextFormatters.AppendWithCommaSpace(descriptionStringBuilder, model.ContactMobile);
            TextFormatters.AppendWithCommaSpace(descriptionStringBuilder, model.Email);
            if (!string.IsNullOrEmpty(model.OrderDescriptions))
            {
                var orderDescriptionStringBuilder = string.Empty;
                // The descriptions are split on the separator in the literal. Each piece that
                // parses as a date is rewritten in the current culture's format, other pieces are
                // kept as they are, and all pieces are joined with no separator.
                var values = model.OrderDescriptions.Split(new[] { "%£" }, StringSplitOptions.None);
                foreach (var value in values)
                {
                    if (DateTime.TryParse(value, out var result))
                    {
                        orderDescriptionStringBuilder += result.ToString(CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        orderDescriptionStringBuilder += value;
                    }
                }
                TextFormatters.AppendWithNewLine(descriptionStringBuilder, orderDescriptionStringBuilder);
            }

            return descriptionStringBuilder.ToString();
        }

        /// <summary>
        /// Adds reminder in new calendar event
        /// </summary>
        /// <param name="calendarEvent">Calendar event</param>
        /// <returns>void</returns>
        private void AddReminderToEvent(CalendarEvent calendarEvent)
        {
            // The reminder period is the item whose Index matches the NotificationCalendarReminder
            // setting. If none matches, the item at position 1 is used, so the list must hold at
            // least two items.
            var timePeriodListItemModels = _sharedPreferences.GetReminderTimePeriods();
            var reminderTimePeriod = timePeriodListItemModels.FirstOrDefault(item => item.Index == _sharedPreferences.NotificationCalendarReminder) ?? timePeriodListItemModels[1];

            // Existing reminders are cleared, so a reused event ends up with exactly one alert
            // reminder.
            if (calendarEvent.Reminders != null)
            {
                calendarEvent.Reminders.Clear();
            }
            else
            {
                calendarEvent.Reminders = new List<CalendarEventReminder>();
            }
            var reminder = new CalendarEventReminder
            {
                TimeBefore = reminderTimePeriod.Value,
                Method = CalendarReminderMethod.Alert,
            };
            calendarEvent.Reminders.Add(reminder);
        }
    }
}
