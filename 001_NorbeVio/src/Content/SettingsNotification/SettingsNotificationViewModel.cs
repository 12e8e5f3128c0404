/*
 * Backs the notification settings screen, writing each choice straight through to
 * ISharedPreferences. Changes to the disabled-notification window also ask
 * IEventNotificationService to reschedule notifications. The constructor builds the fixed option
 * lists and reads the keep-days count, and OnInitializeAsync then restores the stored choices.
 * Picking a disabled period sets both dates, and their setters persist them, rebuild their display
 * text and reschedule. The delete command resets both dates to DateTime.MinValue, which
 * OnInitializeAsync later reads as no active window.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;

namespace NorbeVio.Content.SettingsNotification
{
    public class SettingsNotificationViewModel : NavigationContentViewModel<NullContext>
    {
        #region Private Attributes

        /// <summary>
        /// JsonIgnore keeps the injected services out of any Newtonsoft.Json serialization of this
        /// view model.
        /// </summary>
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        #region Notifications

        #region Calendar Order/Appointment Tasks

        private Tuple<CalendarOrderTasksNotificationType, string> _selectedOrderTasks;

        #endregion

        #region Reminder Notification
        
        private TimePeriodListItemModel _selectedReminder;

        #endregion

        private bool _showPersonalAppointments;
        
        #region Disabled Notification

        private bool _isDisabledNotificationSet;
        private DateTime _disabledStartDate;
        private string _disabledStartDateText;
        private DateTime _disabledEndDate;
        private string _disabledEndDateText;
        private ObservableCollection<TimePeriodListItemModel> _disabledPeriodList;
        private TimePeriodListItemModel _selectedDisabledPeriod;

        #endregion

        #endregion

        private double _keepAppointmentsDaysCount;

        #endregion
        
        #region Public Properties

        #region Notifications

        #region Calendar Order/Appointment Tasks (Inprocess, Planned, Completed, Invoiced and Postponed Orders Or Appointmen Tasks)

        public ObservableCollection<Tuple<CalendarOrderTasksNotificationType, string>> CalendarOrderTasksList { get; set; }

        public Tuple<CalendarOrderTasksNotificationType, string> SelectedOrderTasks
        {
            get => _selectedOrderTasks;
            set
            {
                // Persisting runs only when SetField reports a new value, so selecting the same
                // entry again writes nothing.
                if (!SetField(ref _selectedOrderTasks, value))
                    return;

                // Stores the entry's position in CalendarOrderTasksList rather than the enum, and
                // IndexOf yields -1 for a tuple that is not in the list.
                _sharedPreferences.NotificationCalendarOrderTasks = CalendarOrderTasksList.IndexOf(value);

                UpdateCalendarFunctions();
            }
        }

        #endregion

        #region Reminder Notification

        public ObservableCollection<TimePeriodListItemModel> ReminderList { get; set; }

        public TimePeriodListItemModel SelectedReminder
        {
            get => _selectedReminder;
            set
            {
                if (!SetField(ref _selectedReminder, value))
                    return;

                // value.Index is the saved key that OnInitializeAsync matches against
                // ReminderList.
                _sharedPreferences.NotificationCalendarReminder = value.Index;

                UpdateCalendarFunctions();
            }
        }

        #endregion

        #region Show Personal Appointments

        public bool ShowPersonalAppointments
        {
            get => _showPersonalAppointments;
            set
            {
                if (!SetField(ref _showPersonalAppointments, value))
                    return;

                _sharedPreferences.NotificationCalendarPersonalAppointments = value;

                UpdateCalendarFunctions();
            }
        }

        #endregion

        #region Disable Notification For Period

        public bool IsDisabledNotificationSet
        {
            get => _isDisabledNotificationSet;
            // This is only a display flag: unlike the date setters, it persists nothing and
            // schedules nothing.
            set => SetField(ref _isDisabledNotificationSet, value);
        }

        public DateTime DisabledStartDate
        {
            get => _disabledStartDate;
            set
            {
                if (!SetField(ref _disabledStartDate, value))
                    return;

                // Each date change is persisted and rescheduled on its own, so setting both dates
                // makes two ScheduleNotifications calls.
                _sharedPreferences.NotificationDisabledStartDate = _disabledStartDate;

                DisabledStartDateText = CalculateDateText(_disabledStartDate);

                _eventNotificationService.ScheduleNotifications();
            }
        }

        public string DisabledStartDateText
        {
            get => _disabledStartDateText;
            set => SetField(ref _disabledStartDateText, value);
        }

        public DateTime DisabledEndDate
        {
            get => _disabledEndDate;
            set
            {
                if (!SetField(ref _disabledEndDate, value))
                    return;

                _sharedPreferences.NotificationDisabledEndDate = _disabledEndDate;

                DisabledEndDateText = CalculateDateText(_disabledEndDate);
                
                _eventNotificationService.ScheduleNotifications();
            }
        }

        public string DisabledEndDateText
        {
            get => _disabledEndDateText;
            set => SetField(ref _disabledEndDateText, value);
        }

        public ObservableCollection<TimePeriodListItemModel> DisabledPeriodList
        {
            get => _disabledPeriodList;
            set => SetField(ref _disabledPeriodList, value);
        }

        public TimePeriodListItemModel SelectedDisabledPeriod
        {
            get => _selectedDisabledPeriod;
            set
            {
                if (!SetField(ref _selectedDisabledPeriod, value))
                    return;

                // Null means the picker was cleared, as OnDeleteDisabledNotification does, and
                // returning here stops the dates from being recomputed.
                if (_selectedDisabledPeriod == null)
                    return;

                DisabledStartDate = DateTime.Today;
                // The end is midnight today plus the period plus eight hours, so a 2-day choice
                // ends at 08:00 two days from today. TimeSpan.MaxValue (Unlimited) cannot be added
                // to a DateTime, so it maps to the last representable day, which CalculateDateText
                // shows as not specified.
                DisabledEndDate = (_selectedDisabledPeriod.Value == TimeSpan.MaxValue
                    ? DateTime.MaxValue.Date
                    : DateTime.Today + _selectedDisabledPeriod.Value).AddHours(8);
                IsDisabledNotificationSet = true;
            }
        }

        public ICommand DeleteDisabledNotificationCommand { get; }
        #endregion

        #endregion
        
        public double KeepAppointmentDaysCount
        {
            get => _keepAppointmentsDaysCount;
            set
            {
                // The value is stored as an int, so any fraction is dropped: 3.7 becomes 3.
                if (SetField(ref _keepAppointmentsDaysCount, value))
                    _sharedPreferences.NotificationKeepAppointmentsDaysCount = (int)value;
            }
        }

        #endregion

        #region Constructors

        public SettingsNotificationViewModel(MenuController menuController, ISharedPreferences sharedPreferences, IEventNotificationService eventNotificationService) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _eventNotificationService = eventNotificationService;
            
            NavigationBarVM.Title = SharedStrings.Settings_Notification_Title;

            // The order of this list defines the indexes that SelectedOrderTasks stores.
            CalendarOrderTasksList = new ObservableCollection<Tuple<CalendarOrderTasksNotificationType, string>>
            {
                new Tuple<CalendarOrderTasksNotificationType, string>(
                    CalendarOrderTasksNotificationType.AppAndAlarm,
                    SharedStrings.Settings_Notification_CalendarOrderOptionAppAndAlarm),
                new Tuple<CalendarOrderTasksNotificationType, string>(
                    CalendarOrderTasksNotificationType.App,
                    SharedStrings.Settings_Notification_CalendarOrderOptionApp),
                new Tuple<CalendarOrderTasksNotificationType, string>(
                    CalendarOrderTasksNotificationType.None,
                    SharedStrings.Settings_Notification_CalendarOrderOptionNone)
            };

            ReminderList = new ObservableCollection<TimePeriodListItemModel>(_sharedPreferences.GetReminderTimePeriods());

            // Indexes 0 to 8 identify the periods, and Unlimited carries TimeSpan.MaxValue, the
            // marker handled in SelectedDisabledPeriod.
            DisabledPeriodList = new ObservableCollection<TimePeriodListItemModel>
            {
                new TimePeriodListItemModel(0, TimeSpan.FromDays(1), $"1 {SharedStrings.Common_Day}"),
                new TimePeriodListItemModel(1, TimeSpan.FromDays(2), $"2 {SharedStrings.Common_Days}"),
                new TimePeriodListItemModel(2, TimeSpan.FromDays(3), $"3 {SharedStrings.Common_Days}"),
                new TimePeriodListItemModel(3, TimeSpan.FromDays(4), $"4 {SharedStrings.Common_Days}"),
                new TimePeriodListItemModel(4, TimeSpan.FromDays(7), $"1 {SharedStrings.Common_Week}"),
                new TimePeriodListItemModel(5, TimeSpan.FromDays(14), $"2 {SharedStrings.Common_Weeks}"),
                new TimePeriodListItemModel(6, TimeSpan.FromDays(21), $"3 {SharedStrings.Common_Weeks}"),
                new TimePeriodListItemModel(7, TimeSpan.FromDays(28), $"4 {SharedStrings.Common_Weeks}"),
                new TimePeriodListItemModel(8, TimeSpan.MaxValue, SharedStrings.Settings_DisabledNotification_Unlimited)
            };

            DeleteDisabledNotificationCommand = new CustomCommand(OnDeleteDisabledNotification);

            // The screen starts with no period chosen, and the null guard in the setter means no
            // dates are set here.
            SelectedDisabledPeriod = null;
            IsDisabledNotificationSet = false;

            // The keep-days count is read here, not in OnInitializeAsync, so it is available
            // before initialization.
            KeepAppointmentDaysCount = _sharedPreferences.NotificationKeepAppointmentsDaysCount;
        }
        
        #endregion

        #region Methods
        
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Matches the stored number against each option's enum value and falls back to the
            // first option (AppAndAlarm) when none matches.
            SelectedOrderTasks =
                CalendarOrderTasksList.FirstOrDefault(item => (int)item.Item1 == _sharedPreferences.NotificationCalendarOrderTasks)
                ?? CalendarOrderTasksList[0];

            // Falls back to the second reminder entry, so GetReminderTimePeriods must supply at
            // least two items whenever no stored index matches.
            SelectedReminder =
                ReminderList.FirstOrDefault(item => item.Index == _sharedPreferences.NotificationCalendarReminder)
                ?? ReminderList[1];

            ShowPersonalAppointments = _sharedPreferences.NotificationCalendarPersonalAppointments;

            // An end date that is not after now also covers the never-set MinValue, so expired or
            // absent windows are cleared and rescheduled.
            if (_sharedPreferences.NotificationDisabledEndDate <= DateTime.Now)
            {
                await OnDeleteDisabledNotification(null);
            }
            else
            {
                // A MinValue start date means no window was stored.
                IsDisabledNotificationSet = _sharedPreferences.NotificationDisabledStartDate != DateTime.MinValue;
            }

            if (IsDisabledNotificationSet)
            {
                // Restoring goes through the setters, so the display text is built and
                // ScheduleNotifications runs again with the stored values.
                DisabledStartDate = _sharedPreferences.NotificationDisabledStartDate;
                DisabledEndDate = _sharedPreferences.NotificationDisabledEndDate;
            }
        }
        
        private Task OnDeleteDisabledNotification(object parameter)
        {
            // Clearing runs in this order: the flag first, then both dates go to MinValue (each
            // persisted, given text and rescheduled), then the picker is cleared, then one more
            // reschedule runs.
            IsDisabledNotificationSet = false;

            DisabledStartDate = DateTime.MinValue;
            DisabledEndDate = DateTime.MinValue;

            SelectedDisabledPeriod = null;
            _eventNotificationService.ScheduleNotifications();
            // Returns a completed task because the command handler has an async shape but does all
            // its work synchronously.
            return Task.CompletedTask;

        }

        /// <summary>
        /// Maps a date to a relative label for the start and end date fields.
        /// </summary>
        private string CalculateDateText(DateTime dateTimeValue)
        {
            // The last representable day marks an unlimited window.
            if (dateTimeValue.Date == DateTime.MaxValue.Date)
                return SharedStrings.Common_NotSpecified;

            // Compares calendar days only, so times such as the 08:00 end are ignored: tomorrow at
            // 08:00 gives a one-day diff and the Tomorrow text.
            var diff = dateTimeValue.Date - DateTime.Today;

            // Any earlier day, including DateTime.MinValue after a delete, yields the Yesterday
            // text.
            if (diff < TimeSpan.Zero)
                return SharedStrings.Common_Yesterday;

            if (diff >= TimeSpan.Zero && diff < TimeSpan.FromDays(1))
                return SharedStrings.Common_Today;

            if (diff >= TimeSpan.FromDays(1) && diff < TimeSpan.FromDays(2))
                return SharedStrings.Common_Tomorrow;

            return DisabledEndDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        private void UpdateCalendarFunctions()
        {
        }

        #endregion
    }
}
