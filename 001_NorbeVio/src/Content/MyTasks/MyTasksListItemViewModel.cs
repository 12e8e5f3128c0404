/*
 * Wraps one task model as a row of a task list and scheduler. Initialize copies the model's fields
 * into bindable properties and derives the display text, status icon, warning flag and row colour
 * from them. Tapping the row forwards to the parent list's item command. Tapping the status icon,
 * or the quick pick command after it selects the row, opens a state picker when the parent allows
 * editing and the task has an order. Picking a new state runs OnSelected, which edits the shared
 * model, may shift its dates, writes the appointment back, marks the order changed and starts a
 * background status sync.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.MyTasks
{
    public class MyTasksListItemViewModel : BaseListItemViewModel
    {
        /// <summary>
        /// Parent list that supplies the dialog service, the item tap command, the CanAddEditTask
        /// switch and row selection.
        /// </summary>
        private readonly MyTasksListViewModel _parent;
        /// <summary>
        /// Model held by reference; OnSelected changes its status and dates in place, so the same
        /// object seen elsewhere changes too.
        /// </summary>
        private MyTaskModel _model;
        [JsonIgnore] private IAppointmentManager _appointmentManager;
        [JsonIgnore] private IOrderManager _orderManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly ISyncHelper _syncHelper;
        [JsonIgnore] protected readonly IEventNotificationService _eventNotificationService;
        [JsonIgnore] private readonly IDialogService _dialog;
        private bool _isOrderMode;
        /// <summary>
        /// Kind of entry; it decides the holiday and external calendar flags and takes priority
        /// over the task state when the colour is chosen.
        /// </summary>
        private readonly AppointmentType _type;
        /// <summary>
        /// When set, this colour replaces the state-based colour in Initialize.
        /// </summary>
        private readonly Color? _predefinedColor;

        public double MinHeight { get; set; } = 30;

        public MyTasksListItemViewModel(MyTasksListViewModel parent, MyTaskModel model,
            IAppointmentManager appointmentManager, ISettingsManager settingsManager, IOrderManager orderManager,
            ISyncHelper syncHelper, IEventNotificationService eventNotificationService, IDialogService dialog,
            bool isOrderMode, AppointmentType type, Color? predefinedColor = default) : base(parent)
        {
            _parent = parent;
            _appointmentManager = appointmentManager;
            _settingsManager = settingsManager;
            _syncHelper = syncHelper;
            _orderManager = orderManager;
            _eventNotificationService = eventNotificationService;
            _isOrderMode = isOrderMode;
            _type = type;
            _predefinedColor = predefinedColor;
            _dialog = dialog;

            Initialize(model);

            QuickPickCommandHandler = new CustomCommand(OnQuickPickCommandAsync);
        }

        /// <summary>
        /// Can be called again with a new model to refresh the row. The order of steps matters:
        /// SetupStatusIcon reads OrderId, and ShouldWarn and the date range read StartDate and
        /// EndDate, so those are assigned first.
        /// </summary>
        public void Initialize(MyTaskModel model)
        {
            _model = model;
            ItemName = model.Ordrenummer;
            State = model.MyTaskStatus;
            Location = model.Location;
            Description = model.Description;
            Subject = model.Subject;
            OrderId = model.OrderId;
            MyTaskId = model.AppointmentId;
            var orderInfoTitle = TextFormatters.OrderCustomerFormatting(model.Ordrenummer, model.OrderId, model.KundeNavn);
            var address = TextFormatters.FormatAddress(model.ArbAdresseNavn, model.ArbGateNummer, model.Arbeidssted, model.ArbAdresse2, model.ArbAdresse3, model.ArbPostnr, model.ArbPoststed, model.ArbAdresse4);
            // Builds SubjectAndLocation from whichever parts are not blank. Subject "Service" and
            // Location "Hall" give "Service (Hall)"; a blank location gives just "Service"; both
            // blank give an empty string.
            if (!string.IsNullOrWhiteSpace(Subject) && !string.IsNullOrWhiteSpace(Location))
            {
                SubjectAndLocation = $"{Subject} ({Location})";
            }
            else if (!string.IsNullOrWhiteSpace(Subject))
            {
                SubjectAndLocation = Subject;
            }
            else if (!string.IsNullOrWhiteSpace(Location))
            {
                SubjectAndLocation = Location;
            }
            else
            {
                SubjectAndLocation = string.Empty;
            }

            // Scheduler text: with no subject or location, an order shows its title and address on
            // two lines and a task without an order shows the "not specified" text. Otherwise the
            // subject line comes first, followed by the order title and address joined by " - " on
            // a second line when there is an order.
            if (string.IsNullOrWhiteSpace(SubjectAndLocation))
            {
                if (OrderId != 0)
                {
                    OrderInfo = $"{orderInfoTitle}{Environment.NewLine}{address}";
                    SchedulerSubjectMapping = OrderInfo;
                }
                else
                {
                    SchedulerSubjectMapping = LocalizedStrings.SharedStrings.Common_NotSpecified;
                }
            }
            else
            {
                if (OrderId != 0)
                {
                    OrderInfo = $"{orderInfoTitle} - {address}";
                    SchedulerSubjectMapping = $"{SubjectAndLocation}{Environment.NewLine}{OrderInfo}";
                }
                else
                {
                    SchedulerSubjectMapping = $"{SubjectAndLocation}";
                }
            }

            StartDate = model.StartDate;
            EndDate = model.FinishDate;
            IconType = SetupStatusIcon(State);
            ShouldWarn();
            FormatterDateRange = DateHelper.DateRangeNameFormatter(StartDate, EndDate);
            // The predefined colour, when given, wins over the type- and state-based colour.
            TaskColor = _predefinedColor ?? GetStatusColor(State);
        }

        public void RaiseAllPropertiesChanged()
        {
            // An empty property name tells listeners that every property may have changed, so all
            // bindings refresh at once after Initialize is called again.
            OnPropertyChanged(string.Empty);
        }

        public DateTime EndDate { get; set; }

        public bool IsWarning { get; set; }

        public DateTime StartDate { get; set; }

        public string FormatterDateRange { get; set; }

        public string ItemName { get; set; }

        public string SubjectAndLocation { get; set; }

        /// <summary>
        /// Order info is hidden in order mode and for tasks without an order (OrderId 0).
        /// </summary>
        public bool IsOrderInfoVisible => !_isOrderMode && OrderId != 0;

        public string OrderInfo { get; set; }
        public AppointmentTaskStatus State { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public string Subject { get; set; }

        public string IconType { get; set; }
        public bool LinkedToOrder => OrderId != 0;
        public int OrderId { get; set; }
        public int MyTaskId { get; set; }
        public Color TaskColor { get; private set; }
        public ICommand QuickPickCommandHandler { get; set; }

        public bool IsHolidayOrSickleave => _type == AppointmentType.Holiday || _type == AppointmentType.PersonalHolidayOrSickleave;

        public bool IsFromExternalCalendar => _type == AppointmentType.FromExternalCalendar;

        public string SchedulerSubjectMapping { get; set; }

        public bool IsAllDay { get; set; }

        protected override async Task ProcessTappedAsync()
        {
            await base.ProcessTappedAsync();
            // A parent without an item tap command leaves the tap handled by the base class alone.
            await (_parent.ItemTappedCommand?.ExecuteAwaitable(this) ?? Task.CompletedTask);
        }

        protected override async Task ProcessIconTappedAsync()
        {
            // Without edit rights or without an order there are no states to pick, so the icon tap
            // acts like a normal row tap.
            if (!_parent.CanAddEditTask || OrderId == 0)
            {
                await ProcessTappedAsync();
                return;
            }

            // Each picker Id is compared with the integer value of the current state below, and
            // Value carries the state that OnSelected applies.
            var items = new List<PickerItemModel>
            {
                new PickerItemModel(0, LocalizedStrings.SharedStrings.State_NotActive, AppointmentTaskStatus.NotActive, ListItem.Stopped),
                new PickerItemModel(1, LocalizedStrings.SharedStrings.State_Started, AppointmentTaskStatus.Started, ListItem.ListItemStatusStarted),
                new PickerItemModel(2, LocalizedStrings.SharedStrings.State_Pause, AppointmentTaskStatus.Paused, ListItem.Paused),
                new PickerItemModel(5, LocalizedStrings.SharedStrings.State_Ongoing, AppointmentTaskStatus.Active, ListItem.ActiveRegistrations),
                new PickerItemModel(3, LocalizedStrings.SharedStrings.State_Finished, AppointmentTaskStatus.Finished, ListItem.ListItemOrderStatusIsFinished)
            };

            // The current state is dropped from the choices; if no Id matches it, all five entries
            // stay.
            var currentItem = items.FirstOrDefault(x => x.Id == (int)State);
            if (currentItem != null)
            {
                items.Remove(currentItem);
            }

            // Adapts the picker callback to OnSelected, which closes the popup itself.
            void ItemOnSelected(object pickerItem) => OnSelected(pickerItem);
            var itemPickerParams = new Controls.Form.ItemPicker.ItemPickerParams(
                "Text", null,
                LocalizedStrings.SharedStrings.MyTask_StatePicker_Label,
                null, false,
                items.Count, items, null, null, ItemOnSelected, null)
            {
                ItemIconProperty = "Icon"
            };

            await _parent.Dialog.ShowPopupAsync<Controls.Form.ItemPicker.ItemPickerPopupViewModel, Controls.Form.ItemPicker.ItemPickerParams>(
                itemPickerParams, PopupStyles.Auto(), true);
        }

        /// <summary>
        /// Tasks without an order always get the worker icon; for orders each state maps to its
        /// icon, and NotStarted or any unlisted state gets an empty icon.
        /// </summary>
        private string SetupStatusIcon(AppointmentTaskStatus state)
        {
            var icon = string.Empty;

            if (OrderId != 0)
            {
                switch (state)
                {
                    case AppointmentTaskStatus.Finished:
                        icon = ListItem.ListItemOrderStatusIsFinished;
                        break;
                    case AppointmentTaskStatus.Active:
                        icon = ListItem.ActiveRegistrations;
                        break;
                    case AppointmentTaskStatus.Paused:
                        icon = ListItem.Paused;
                        break;
                    case AppointmentTaskStatus.NotActive:
                        icon = ListItem.Stopped;
                        break;
                    case AppointmentTaskStatus.Started:
                        icon = ListItem.ListItemStatusStarted;
                        break;
                    case AppointmentTaskStatus.NotStarted:
                        icon = string.Empty;
                        break;
                }
            }
            else
            {
                icon = Forms.WorkerGrey;
            }

            return icon;
        }

        private Color GetStatusColor(AppointmentTaskStatus state)
        {
            // Checked before IsHolidayOrSickleave because that property also covers this type,
            // which would otherwise take the other grey.
            if(_type == AppointmentType.PersonalHolidayOrSickleave)
            {
                return Color.FromRgb(217, 217, 217);
            }

            if (IsHolidayOrSickleave)
            {
                return Color.FromRgb(127, 127, 127);
            }

            // External calendar entries use the shared default colour whatever their state.
            if (IsFromExternalCalendar)
            {
                return ExternalCalendarInfo.DefaultColor;
            }

            switch (state)
            {
                case AppointmentTaskStatus.Active:
                    return Color.FromRgb(255, 190, 94);
                case AppointmentTaskStatus.Finished:
                    return Color.FromRgb(193, 244, 156);
                case AppointmentTaskStatus.NotActive:
                    return Color.FromRgb(255, 170, 170);
                case AppointmentTaskStatus.Paused:
                    return Color.FromRgb(168, 213, 255);
                case AppointmentTaskStatus.Started:
                    return Color.FromRgb(255, 247, 165);
                case AppointmentTaskStatus.NotStarted:
                    return Color.FromRgb(237, 237, 237);
            }

            // Any state not listed above falls back to dark grey.
            return Color.DarkGray;
        }

        private async Task OnQuickPickCommandAsync()
        {
            // Selects this row first so the picker opens with the row already selected.
            await _parent.SelectItemWithoutTap(this);
            await ProcessIconTappedAsync();
        }

        private void ShouldWarn()
        {
            // And binds tighter than or: a running state (Active, Paused or Started) whose end has
            // passed, or a NotActive task whose start is still ahead, is flagged. The flag is only
            // ever set here, never cleared.
            if (((State == AppointmentTaskStatus.Active || State == AppointmentTaskStatus.Paused ||
                  State == AppointmentTaskStatus.Started) && EndDate < DateTime.Now) || State == AppointmentTaskStatus.NotActive && StartDate > DateTime.Now)
            {
                IsWarning = true;
            }
        }

        /// <summary>
        /// Runs after a picker choice; the popup is closed before any work so it does not stay open
        /// during the updates.
        /// </summary>
        private async void OnSelected(object pickerItem)
        {
            await _parent.Dialog.ClosePopupAsync();

            var oldStatus = _model.MyTaskStatus;
            // A value that is not a picker item keeps the old state, so the equality check below
            // returns without changes.
            var newState = pickerItem is PickerItemModel ? (AppointmentTaskStatus)((PickerItemModel)pickerItem).Value : _model.MyTaskStatus;

            if (oldStatus == newState)
            {
                return;
            }
            
            _model.MyTaskStatus = newState;
            var dateChanged = false;

            // With the date correction setting on, the appointment manager adjusts only the actual
            // dates; otherwise the planned dates are moved for two transitions below.
            if (((AutoSyncInnstillinger)_settingsManager.GetSettings().AutoSyncInnstillinger).HasFlag(AutoSyncInnstillinger.CorrectDateForOrderOperationStatus))
            {
                var adjusted = _appointmentManager.AdjustActualDatesBasedOnState(newState, _model.ActualStartDate, _model.ActualFinishDate);
                _model.ActualStartDate = adjusted.ActualStartDate;
                _model.ActualFinishDate = adjusted.ActualFinishDate;
            }
            else
            {
                // Starting a NotActive task moves it to now while keeping its length. Planned
                // 08:00 to 10:00 started at 13:27:45 becomes 13:27 to 15:27, with seconds dropped.
                // The length comes from the row's StartDate and EndDate as set in Initialize.
                if (oldStatus == AppointmentTaskStatus.NotActive && (newState == AppointmentTaskStatus.Active || newState == AppointmentTaskStatus.Started))
                {
                    var duration = EndDate - StartDate;

                    var now = DateTime.Now;
                    _model.StartDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
                    _model.FinishDate = _model.StartDate.Add(duration);
                    dateChanged = true;

                    await _dialog.ShowToast(LocalizedStrings.SharedStrings.AppointmentDateAdjusted);
                }
                else if ((oldStatus == AppointmentTaskStatus.Active || oldStatus == AppointmentTaskStatus.Started) && newState == AppointmentTaskStatus.Finished)
                {
                    // Finishing a running task sets its end to now, with seconds dropped; a start
                    // still in the future is pulled back to that end, giving a zero-length task
                    // rather than one that ends before it starts.
                    var now = DateTime.Now;
                    _model.FinishDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
                    if (_model.StartDate > now) _model.StartDate = _model.FinishDate;

                    dateChanged = true;
                    await _dialog.ShowToast(LocalizedStrings.SharedStrings.AppointmentDateAdjusted);
                }
            }

            // Copies the model's dates and status onto the stored appointment, if one exists,
            // before saving it.
            var appointment = _appointmentManager.GetAppointmentById(_model.AppointmentId);
            if (appointment != null)
            {
                appointment.StartDate = _model.StartDate;
                appointment.FinishDate = _model.FinishDate;
                appointment.ActualStartDate = _model.ActualStartDate;
                appointment.ActualFinishDate = _model.ActualFinishDate;

                appointment.TaskStatus = _model.MyTaskStatus;
                // An appointment still marked New stays New; anything else becomes Changed.
                appointment.ChangeFlag = appointment.ChangeFlag == AppointmentChangeFlag.New ? AppointmentChangeFlag.New : AppointmentChangeFlag.Changed;
                _appointmentManager.UpdateAppointment(appointment);
            }

            _orderManager.MarkOrderAsChanged(_model.OrderId);
            _appointmentManager.GetAppointmentById(_model.AppointmentId);

            if (dateChanged)
            {
                // Order dates and scheduled notifications are refreshed only when planned dates
                // moved above.
                _orderManager.UpdateOrderStartAndFinishDates(_model.OrderId);
                _eventNotificationService.ScheduleNotifications();
            }

            // The status sync runs in the background with the old status and whether the order id
            // is negative; this handler does not wait for it to finish.
            ThreadHelper.FireAndForget(() => _syncHelper.ChangeTaskStatusAsync(_model.AppointmentId, oldStatus, _model.OrderId < 0));
        }
        /// <summary>
        /// Kind of calendar entry; it drives IsHolidayOrSickleave, IsFromExternalCalendar and the
        /// colour choice.
        /// </summary>
        public enum AppointmentType { Regular, Holiday, FromExternalCalendar, PersonalHolidayOrSickleave};
    }
}
