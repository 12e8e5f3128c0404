/*
 * Drives a form that adds, edits or shows one task appointment, which is either tied to an order
 * or personal. OnInitializeAsync reads the navigation data, loads the stored appointment, the
 * external list item or computed defaults into the bound fields, then sets the visibility and
 * enabled flags and only after that turns on state-change handling. Setters that affect validity
 * call EvaluateIsValid, and the resulting IsValid decides whether the OK command can run.
 * OkCommandHandler builds a fresh AppointmentModel from the fields and creates or updates it. It
 * refreshes order dates and notifications, and may ask for the order's real start date before
 * going back or reopening the form in Edit mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.OrderList;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using Newtonsoft.Json;
using NorbeVio.Controls.Form;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.MyTasks
{
    public class MyTaskFormViewModel : ContentViewModel<MyTaskFormViewModel.NavigationData>
    {
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private IAppointmentManager _appointmentManager;

        [JsonIgnore]
        private readonly IDialogService _dialog;

        [JsonIgnore]
        private readonly IDescriptionManager _descriptionManager;

        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;

        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Stays false until OnInitializeAsync has filled every field, so SelectedStateChanged
        /// ignores the state assignments made while loading and reacts only to later changes.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Holds the stored appointment in Edit and View modes, and is null in Add and ViewExternal
        /// or when TaskId is null or zero; on save its EmployeeId is kept instead of the machine
        /// owner's.
        /// </summary>
        private AppointmentModel CurrentMyTask { get; set; }

        private OrderModel _selectedOrder;
        private string _subject;
        private DateTime? _actualStartDate;
        private DateTime? _actualFinishDate;
        private PickerItemModel _selectedState;
        private DateTime _startDate;
        private DateTime _finishDate;

        /// <summary>
        /// Picker choices for task status; each item's Value is cast to AppointmentTaskStatus
        /// wherever it is read. PersonalAppointment is not offered here, because personal
        /// appointments get that status only when saved.
        /// </summary>
        public List<PickerItemModel> States { get; } = new List<PickerItemModel>
        {
            new PickerItemModel(0, LocalizedStrings.SharedStrings.State_NotActive, AppointmentTaskStatus.NotActive, NorbeVio.Resource.Graphics.ListItem.Stopped),
            new PickerItemModel(1, LocalizedStrings.SharedStrings.State_Started, AppointmentTaskStatus.Started, NorbeVio.Resource.Graphics.ListItem.ListItemStatusStarted),
            new PickerItemModel(2, LocalizedStrings.SharedStrings.State_Pause, AppointmentTaskStatus.Paused, NorbeVio.Resource.Graphics.ListItem.Paused),
            new PickerItemModel(3, LocalizedStrings.SharedStrings.State_Finished, AppointmentTaskStatus.Finished, NorbeVio.Resource.Graphics.ListItem.ListItemOrderStatusIsFinished),
            new PickerItemModel(5, LocalizedStrings.SharedStrings.State_Ongoing, AppointmentTaskStatus.Active,  NorbeVio.Resource.Graphics.ListItem.ActiveRegistrations)
        };

        public MyTaskFormViewModel(
            ISettingsManager settingsManager,
            IOrderManager orderManager,
            IAppointmentManager appointmentManager,
            IDialogService dialog,
            IDescriptionManager descriptionManager,
            ISyncHelper syncHelper,
            IEventNotificationService eventNotificationService,
            ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _orderManager = orderManager;
            _appointmentManager = appointmentManager;
            _dialog = dialog;
            _descriptionManager = descriptionManager;
            _syncHelper = syncHelper;
            _eventNotificationService = eventNotificationService;
            _sharedPreferences = sharedPreferences;

            // Leaves the form without saving anything.
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            // The OK command can run only while IsValid is true.
            OkCommand = new CustomCommand(OkCommandHandler, () => IsValid);
            // Re-queries CanExecute whenever IsValid changes, so the OK button follows the user's
            // edits without any other wiring.
            IsValidChanged += (sender, args) => { OkCommand.RaiseCanExecuteChanged(); };

        }

        public string DialogTitle { get; set; }

        public ICommand CancelCommand { get; }
        public ICommand OkCommand { get; }

        /// <summary>
        /// Saves the form and then decides where to navigate; reopening in Edit mode happens only
        /// when the real-start-date dialog changed the stored task.
        /// </summary>
        private async Task OkCommandHandler()
        {
            // Guards against a call made while the form is invalid, since CanExecute may not have
            // been re-queried yet.
            if (IsValid == false)
            {
                return;
            }

            // Read-only modes save nothing; OK just closes the form.
            if (Context.Mode == NavigationData.ViewMode.View || Context.Mode == NavigationData.ViewMode.ViewExternal)
            {
                await Navigation.NavigateBackAsync();
                return;
            }

            IsBusy = true;

            // A new model is always built from the fields. A personal appointment gets OrderId 0,
            // the PersonalAppointment status and no actual dates; an order task takes its status
            // from the picker.
            var taskToSave = new AppointmentModel
            {
                OrderId = Context.IsPersonalAppointment ? 0 : SelectedOrderId.GetValueOrDefault(),
                Subject = Subject,
                StartDate = StartDate,
                FinishDate = FinishDate,
                Description = Description,
                Location = WorkLocation,
                TaskStatus = Context.IsPersonalAppointment ? AppointmentTaskStatus.PersonalAppointment : (AppointmentTaskStatus)SelectedState.Value,
                EmployeeId = CurrentMyTask != null ? CurrentMyTask.EmployeeId : _settingsManager.GetMachineOwner().Id,
                ActualStartDate = Context.IsPersonalAppointment ? null : ActualStartDate,
                ActualFinishDate = Context.IsPersonalAppointment ? null : ActualFinishDate
            };

            // The id returned by CreateAppointment is written back to the model, so the later
            // real-start-date check and any reopen in Edit mode refer to the new record.
            if (Context.Mode == NavigationData.ViewMode.Add)
            {
                taskToSave.ChangeFlag = AppointmentChangeFlag.New;
                taskToSave.Id = _appointmentManager.CreateAppointment(taskToSave);

                // Only order tasks update the order's dates and reschedule notifications after a
                // create.
                if (Context.IsPersonalAppointment == false)
                {
                    _orderManager.UpdateOrderStartAndFinishDates(SelectedOrderId.Value);
                    _eventNotificationService.ScheduleNotifications();
                }
            }
            else
            {
                // The stored state is read before the update so that its ChangeFlag, status and
                // dates can be compared afterwards.
                var oldTaskState = _appointmentManager.GetAppointmentById(Context.TaskId.Value);

                taskToSave.Id = Context.TaskId.Value;
                // A record still flagged New keeps that flag instead of becoming Changed.
                taskToSave.ChangeFlag = oldTaskState.ChangeFlag == AppointmentChangeFlag.New
                    ? AppointmentChangeFlag.New
                    : AppointmentChangeFlag.Changed;
                _appointmentManager.UpdateAppointment(taskToSave);

                if (Context.IsPersonalAppointment == false)
                {
                    // The status sync runs in the background with the old status, and this handler
                    // does not wait for it.
                    ThreadHelper.FireAndForget(() => _syncHelper.ChangeTaskStatusAsync(taskToSave.Id, oldTaskState.TaskStatus, false));
                }

                // Reads the record again so the date comparison uses what was actually stored, not
                // the in-memory model.
                var taskAfter = _appointmentManager.GetAppointmentById(Context.TaskId.Value);

                // Order dates and notifications are refreshed only when the stored start or finish
                // moved; personal appointments skip the order update but still reschedule
                // notifications.
                if (oldTaskState.StartDate != taskAfter.StartDate || oldTaskState.FinishDate != taskAfter.FinishDate)
                {
                    if (Context.IsPersonalAppointment == false)
                    {
                        _orderManager.UpdateOrderStartAndFinishDates(SelectedOrderId.Value);
                    }
                    _eventNotificationService.ScheduleNotifications();
                }
            }

            bool shouldShowStartDialog = false;
            if (Context.IsPersonalAppointment == false)
            {
                // Runs for order tasks in both Add and Edit; the order is marked changed before
                // TrySetRealStartDateForOrderAsync decides whether the start dialog is needed.
                _orderManager.MarkOrderAsChanged(SelectedOrderId.Value);
                shouldShowStartDialog = await _orderManager.TrySetRealStartDateForOrderAsync(taskToSave.OrderId, true, _syncHelper, Dialog);
            }

            if (shouldShowStartDialog)
            {
                // After the dialog, notifications are rescheduled and the task is read again, so
                // its start, finish and status can be compared with the values just saved.
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, taskToSave.OrderId, () => Task.CompletedTask);

                _eventNotificationService.ScheduleNotifications();

                var taskAfter = _appointmentManager.GetAppointmentById(taskToSave.Id);

                // If any of the three differs, the form reopens for the same task so the user sees
                // the stored values, and a toast explains the change; otherwise it simply goes
                // back.
                if (taskToSave.StartDate != taskAfter.StartDate || taskToSave.FinishDate != taskAfter.FinishDate || taskToSave.TaskStatus != taskAfter.TaskStatus)
                {
                    // The same Context object is changed in place and passed on, so an Add form
                    // becomes an Edit form for the saved id.
                    Context.Mode = NavigationData.ViewMode.Edit;
                    Context.TaskId = taskToSave.Id;
                    Context.OrderId = taskToSave.OrderId;
                    await Navigation.NavigateToAsync<MyTaskFormViewModel, NavigationData>(Context);
                    await _dialog.ShowToast(LocalizedStrings.SharedStrings.MyTasks_Detail_SetRealStartDate_Toast);
                }
                else
                {
                    await Navigation.NavigateBackAsync();
                }
            }
            else
            {
                await Navigation.NavigateBackAsync();
            }

            // IsBusy is cleared only after navigation has finished.
            IsBusy = false;
        }

        /// <summary>
        /// Null while no order is selected; personal appointments never set one.
        /// </summary>
        public int? SelectedOrderId => _selectedOrder?.Id;

        public string SelectedOrderName => _selectedOrder == null
            ? LocalizedStrings.SharedStrings.General_None
            : TextFormatters.OrderCustomerFormatting(_selectedOrder.OrderNumber, _selectedOrder.Id, _selectedOrder.CustomerName);

        /// <summary>
        /// Every read builds a new command, which opens the order list as a full modal picker and
        /// passes SetSelectedOrder as the callback for the chosen id.
        /// </summary>
        public ICommand SelectOrderCommand =>
            new CustomCommand(async () =>
            {
                var navData = OrderListViewModel.NavigationData.PickerMode(SetSelectedOrder, false, true);
                await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navData, PopupStyles.FullModal(), true);
            });

        public bool OrderPickerEnabled { get; set; }

        public bool OrderPickerVisible { get; set; }

        /// <summary>
        /// True when start is at or after finish, so equal times count as invalid: 10:00 to 10:00
        /// fails. In Add mode FinishDate defaults to StartDate, so a new form stays invalid until
        /// the finish is moved later.
        /// </summary>
        public bool DatesAreInValid
        {
            get
            {
                return StartDate >= FinishDate; 
            }
        }

        public string Subject
        {
            get { return _subject; }
            // Besides storing the text, this setter enables the create-description button only for
            // a non-empty subject and re-runs validation, because personal appointments require a
            // subject.
            set
            {
                _subject = value;

                OnPropertyChanged(nameof(Subject));

                CreateOrderDescriptionEnabled = !string.IsNullOrEmpty(Subject);
                OnPropertyChanged(nameof(CreateOrderDescriptionEnabled));

                OnPropertyChanged(nameof(SubjectInvalid));
                EvaluateIsValid();
            }
        }

        public bool SubjectEnabled { get; set; }

        /// <summary>
        /// Only personal appointments require a subject; an empty subject on an order task is
        /// allowed.
        /// </summary>
        public bool SubjectInvalid
        {
            get
            {
                return Context.IsPersonalAppointment && string.IsNullOrEmpty(Subject);
            }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            // Each date change refreshes DatesAreInValid and re-runs validation.
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
                OnPropertyChanged(nameof(DatesAreInValid));
                EvaluateIsValid();
            }
        }

        public bool StartDatePickerEnabled { get; set; }

        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                _finishDate = value;
                OnPropertyChanged(nameof(FinishDate));
                OnPropertyChanged(nameof(DatesAreInValid));
                EvaluateIsValid();
            }
        }

        public DateTime? ActualStartDate
        {
            get { return _actualStartDate; } 
            // Actual dates are raised through SetField and do not affect validity.
            set { SetField(ref _actualStartDate, value); }
        }

        public DateTime? ActualFinishDate
        {
            get { return _actualFinishDate; }
            set { SetField(ref _actualFinishDate, value); }
        }

        public bool ActualStartFinishDateVisible { get; set; }

        public bool FinishDatePickerEnabled { get; set; }

        public PickerItemModel SelectedState
        {
            get { return _selectedState; }
            // A null value is ignored. SelectedStateChanged runs before the field is replaced, so
            // it receives the previous state; on the first assignment the previous state is
            // default(AppointmentTaskStatus).
            set
            {
                if (value != null)
                {
                    SelectedStateChanged((AppointmentTaskStatus)(_selectedState?.Value ?? default(AppointmentTaskStatus)), (AppointmentTaskStatus)value.Value);
                    _selectedState = value;
                    OnPropertyChanged(nameof(SelectedState));
                }
            }
        }
        public bool StatePickerEnabled { get; set; }

        public bool StatePickerVisible { get; set; }

        public string WorkLocation { get; set; }
        public bool WorkLocationEnabled { get; set; }

        public string Description { get; set; }
        public bool DescriptionEnabled { get; set; }

        /// <summary>
        /// Needs a selected, non-zero order. It saves a personal, non-internal DescriptionModel
        /// with the subject as text and the order id in OrderNumber, shows a toast, then marks the
        /// order changed.
        /// </summary>
        public ICommand CreateOrderDescriptionCommand => new CustomCommand(async () =>
        {
            if (SelectedOrderId == null || SelectedOrderId == 0)
            {
                await _dialog.ShowToast(LocalizedStrings.SharedStrings.StartTimer_SelectedOrderIsNotValid);
            }
            else
            {
                IsBusy = true;

                var description = new DescriptionModel
                {
                    Text = Subject,
                    OrderNumber = SelectedOrderId.Value,
                    Date = DateTime.Now,
                    Internal = false,
                    Personal = true
                };

                _descriptionManager.SaveDescription(description);

                await Dialog.ShowToast(LocalizedStrings.SharedStrings.HoursAndCost_DescriptionCreatedToastMessage);

                _orderManager.MarkOrderAsChanged(SelectedOrderId.Value);

                IsBusy = false;
            }
        });
        public bool CreateOrderDescriptionEnabled { get; set; }

        public bool CreateOrderDescriptionVisible { get; set; }

        /// <summary>
        /// A new DictionarySupport bound to the current navigation is created on every read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        /// <summary>
        /// Fields are filled in a fixed order: mode title, stored task or order, input values, then
        /// the flags. _isInitialized is set only after all of them, so assigning SelectedState
        /// while loading never shifts dates.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            if (Context.Mode == NavigationData.ViewMode.Add)
            {
                DialogTitle = LocalizedStrings.SharedStrings.Common_Add;
            }
            else if (Context.Mode == NavigationData.ViewMode.Edit)
            {
                DialogTitle = LocalizedStrings.SharedStrings.Common_Edit;
            }
            else if (Context.Mode == NavigationData.ViewMode.View || Context.Mode == NavigationData.ViewMode.ViewExternal)
            {
                DialogTitle = LocalizedStrings.SharedStrings.Common_View;
            }
            OnPropertyChanged(nameof(Title));

            CurrentMyTask = null;

            // Outside Add, the stored task and its order load only for a non-zero TaskId;
            // otherwise CurrentMyTask stays null.
            if (Context.Mode != NavigationData.ViewMode.Add)
            {
                if (Context.TaskId.GetValueOrDefault() != 0)
                {
                    CurrentMyTask = _appointmentManager.GetAppointmentById(Context.TaskId.GetValueOrDefault());

                    await SetSelectedOrder(CurrentMyTask.OrderId);
                }
            }

            // In Add mode an explicit OrderId wins, else the last order used on this form;
            // SetSelectedOrder ignores 0 and personal appointments.
            if (Context.Mode == NavigationData.ViewMode.Add)
            {
                if (Context.OrderId.GetValueOrDefault() != 0)
                {
                    await SetSelectedOrder(Context.OrderId.GetValueOrDefault());
                }
                else
                {
                    await SetSelectedOrder(_sharedPreferences.LastUsedMyTaskOrderId);
                }
            }

            // Set input fields
            if (Context.Mode == NavigationData.ViewMode.ViewExternal)
            {
                Subject = Context.ExternalModel.Subject;
                StartDate = Context.ExternalModel.StartDate;
                FinishDate = Context.ExternalModel.EndDate;
                WorkLocation = Context.ExternalModel.Location;
                Description = Context.ExternalModel.Description;
                // External items are always shown with the NotActive state.
                SelectedState = States.First(state => (AppointmentTaskStatus)state.Value == AppointmentTaskStatus.NotActive);
            }
            else if (Context.Mode != NavigationData.ViewMode.Add && CurrentMyTask != null)
            {
                Subject = CurrentMyTask.Subject;
                StartDate = CurrentMyTask.StartDate;
                OnPropertyChanged(nameof(StartDate));
                FinishDate = CurrentMyTask.FinishDate;
                OnPropertyChanged(nameof(FinishDate));
                SelectedState = States.FirstOrDefault(state => CurrentMyTask.TaskStatus == (AppointmentTaskStatus)state.Value);
                OnPropertyChanged(nameof(SelectedState));
                WorkLocation = CurrentMyTask.Location;
                OnPropertyChanged(nameof(WorkLocation));
                Description = CurrentMyTask.Description;
                OnPropertyChanged(nameof(Description));
                ActualStartDate = CurrentMyTask.ActualStartDate;
                OnPropertyChanged(nameof(ActualStartDate));
                ActualFinishDate = CurrentMyTask.ActualFinishDate;
                OnPropertyChanged(nameof(ActualFinishDate));
            }
            else
            {
                // Add-mode defaults. Start prefers an explicit StartDateTime, then one minute
                // after the start of the order's last task cut to whole minutes, then the current
                // time without seconds: a last task starting at 09:15:42 gives 09:16:00.
                SelectedState = States.First(state => (AppointmentTaskStatus)state.Value == AppointmentTaskStatus.NotActive);

                if (Context.StartDateTime.GetValueOrDefault() != DateTime.MinValue)
                {
                    StartDate = Context.StartDateTime.GetValueOrDefault();
                }
                else if (SelectedOrderId.HasValue)
                {
                    var lastTaskStartTime = _appointmentManager.GetStartOfLastTaskByOrderId(SelectedOrderId.Value);
                    StartDate = lastTaskStartTime == default(DateTime)
                        ? DateHelper.GetCurrentDateTimeWithNoSeconds()
                        : new DateTime(lastTaskStartTime.Year, lastTaskStartTime.Month,
                            lastTaskStartTime.Day, lastTaskStartTime.Hour, lastTaskStartTime.Minute, 0).AddMinutes(1);
                }
                else
                {
                    StartDate = DateHelper.GetCurrentDateTimeWithNoSeconds();
                }

                OnPropertyChanged(nameof(StartDate));

                // Finish prefers an explicit FinishDateTime; otherwise it equals the start.
                if (Context.FinishDateTime.GetValueOrDefault() != DateTime.MinValue)
                {
                    FinishDate = Context.FinishDateTime.GetValueOrDefault();
                }
                else
                {
                    FinishDate = StartDate;
                }

                OnPropertyChanged(nameof(FinishDate));
            }

            SetInitialVisibilityAndEnabledValues();

            _isInitialized = true;

            // Validation runs once more now that every field and Context value has been applied.
            EvaluateIsValid();
        }

        /// <summary>
        /// In View and ViewExternal every editing flag is false. The order picker is enabled only
        /// in Add and is hidden for personal appointments, order mode and external items. The
        /// create-description button is hidden when the EnBeskrivelse setting is on.
        /// </summary>
        private void SetInitialVisibilityAndEnabledValues()
        {
           OrderPickerVisible = !Context.IsPersonalAppointment && Context.IsOrderMode == false && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(OrderPickerVisible));

           CreateOrderDescriptionVisible = (Context.Mode != NavigationData.ViewMode.View)
                                           && !Context.IsPersonalAppointment
                                           && (Context.Mode != NavigationData.ViewMode.ViewExternal)
                                           && !_settingsManager.GetSettings().EnBeskrivelse;
           OnPropertyChanged(nameof(CreateOrderDescriptionVisible));

           OrderPickerEnabled = Context.Mode == NavigationData.ViewMode.Add;
           OnPropertyChanged(nameof(OrderPickerEnabled));

           SubjectEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(SubjectEnabled));

            StartDatePickerEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(StartDatePickerEnabled));

           FinishDatePickerEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(FinishDatePickerEnabled));

           StatePickerVisible = !Context.IsPersonalAppointment && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(StatePickerVisible));

           StatePickerEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(StatePickerEnabled));

           WorkLocationEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(WorkLocationEnabled));

           DescriptionEnabled = (Context.Mode != NavigationData.ViewMode.View) && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(DescriptionEnabled));

           CreateOrderDescriptionEnabled = !string.IsNullOrEmpty(Subject);
           OnPropertyChanged(nameof(CreateOrderDescriptionEnabled));

           ActualStartFinishDateVisible = !Context.IsPersonalAppointment && (Context.Mode != NavigationData.ViewMode.ViewExternal);
           OnPropertyChanged(nameof(ActualStartFinishDateVisible));
           OnPropertyChanged(nameof(SubjectInvalid));
        }

        /// <summary>
        /// Returns a Task so it can serve as the picker callback. It ignores id 0 and personal
        /// appointments, and stores the id in shared preferences so the next Add form starts with
        /// the same order.
        /// </summary>
        private Task SetSelectedOrder(int orderId)
        {
            if (orderId == 0 || Context.IsPersonalAppointment)
            {
                return Task.FromResult(false);
            }

            _sharedPreferences.LastUsedMyTaskOrderId = orderId;
            _selectedOrder = _orderManager.GetOrderModel(orderId);
            OnPropertyChanged(nameof(SelectedOrderId));
            OnPropertyChanged(nameof(SelectedOrderName));
            EvaluateIsValid();
            return Task.FromResult(false);
        }

        /// <summary>
        /// Reacts to a user change of state, and only after initialization.
        /// </summary>
        private void SelectedStateChanged(AppointmentTaskStatus oldValue, AppointmentTaskStatus newValue)
        {
            if (_isInitialized == false)
            {
                return;
            }

            // With the HoursCalculation auto-sync flag set, the manager recomputes only the actual
            // dates for a real change of state; the planned dates are not touched.
            if (_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.HoursCalculation))
            {
                if (oldValue != newValue)
                {
                    var model = _appointmentManager.AdjustActualDatesBasedOnState(newValue, ActualStartDate, ActualFinishDate);

                    ActualStartDate = model.ActualStartDate;
                    ActualFinishDate = model.ActualFinishDate;
                }
            }
            else
            {
                // Otherwise, moving from NotActive to Active or Started shifts the planned window
                // to start now and keeps its length: 08:00–10:00 picked at 13:20:37 becomes
                // 13:20–15:20.
                if (oldValue == AppointmentTaskStatus.NotActive && (newValue == AppointmentTaskStatus.Active || newValue == AppointmentTaskStatus.Started))
                {
                    var selectedTaskTimeLength = FinishDate - StartDate;

                    StartDate = DateHelper.GetCurrentDateTimeWithNoSeconds();
                    OnPropertyChanged(nameof(StartDate));

                    FinishDate = StartDate.Add(selectedTaskTimeLength);
                    OnPropertyChanged(nameof(FinishDate));

                    _dialog.ShowToast(LocalizedStrings.SharedStrings.AppointmentDateAdjusted);
                }

                // Moving from Active or Started to Finished sets the finish to now, and pulls the
                // start back to it if the start was later.
                if (oldValue == AppointmentTaskStatus.Active || oldValue == AppointmentTaskStatus.Started)
                {
                    if (newValue == AppointmentTaskStatus.Finished)
                    {
                        FinishDate = DateHelper.GetCurrentDateTimeWithNoSeconds();
                        OnPropertyChanged(nameof(FinishDate));

                        if (StartDate > FinishDate)
                        {
                            StartDate = FinishDate;
                        }

                        _dialog.ShowToast(LocalizedStrings.SharedStrings.AppointmentDateAdjusted);
                    }
                }
            }
        }

        /// <summary>
        /// Valid means a non-zero order, or a personal appointment; a start earlier than the
        /// finish; and a subject when the appointment is personal.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = (Context.IsPersonalAppointment || (SelectedOrderId != null && SelectedOrderId != 0))
                      && DatesAreInValid == false && SubjectInvalid == false;
        }

        /// <summary>
        /// Carries the form's inputs. OkCommandHandler rewrites Mode, TaskId and OrderId before
        /// reopening the form, while ExternalModel can be set only through the constructor.
        /// </summary>
        public class NavigationData
        {
            public int? TaskId { get; set; }
            public int? OrderId { get; set; }
            public ViewMode Mode { get; set; }
            public bool IsOrderMode { get; set; }
            public bool IsPersonalAppointment { get; set; }
            public DateTime? StartDateTime { get; set; }
            public DateTime? FinishDateTime { get; set; }
            public MyTasksListItemViewModel ExternalModel { get; }

            /// <summary>
            /// Start and finish dates default to null, which makes OnInitializeAsync compute
            /// defaults in Add mode; isPersonalAppointment defaults to an order task.
            /// </summary>
            public NavigationData(
            int? taskId,
            int? orderId,
            ViewMode mode,
            bool isOrderMode,
            DateTime? startDate = default(DateTime?),
            DateTime? finishDate = default(DateTime?),
            MyTasksListItemViewModel externalModel = null,
            bool isPersonalAppointment = false)
           {
                TaskId = taskId;
                OrderId = orderId;
                Mode = mode;
                IsOrderMode = isOrderMode;
                StartDateTime = startDate;
                FinishDateTime = finishDate;
                ExternalModel = externalModel;
                IsPersonalAppointment = isPersonalAppointment;
            }

            /// <summary>
            /// Add and Edit save on OK. View and ViewExternal are read-only, and ViewExternal takes
            /// its values from ExternalModel rather than the appointment store.
            /// </summary>
            public enum ViewMode
            {
                Add = 0,
                Edit = 1,
                View = 2,
                ViewExternal = 3
            }
        }
    }
}
