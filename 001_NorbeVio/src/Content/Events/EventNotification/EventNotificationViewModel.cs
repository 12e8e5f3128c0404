/*
 * Drives the popup shown for an event notification: on initialization it loads the event by the
 * notification's event id, fills the display fields and preselects the postpone option used last
 * time. Each command first records the notification's new state with the local notification
 * manager. It then acts through the sync helper or the notification service and closes the popup
 * through the dialog service. Done and Dismiss read the event model again rather than reuse the
 * one loaded at initialization.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Events.Helpers;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Bll.SharedPreferences;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.Events.EventNotification
{
    /// <summary>
    /// Gets its NavigationData through Context, and every command handler reads
    /// Context.NotificationModel, so it has to be set before any command runs.
    /// </summary>
    public class EventNotificationViewModel : ContentViewModel<EventNotificationViewModel.NavigationData>
    {
        private EventModel _model;
        private bool _isOverdue;
        private string _eventDate;
        private string _orderId;
        private string _eventName;
        private PostponeTimeViewModel _selectedPostponeTime;
        private List<PostponeTimeViewModel> _postponeTimes;

        [JsonIgnore]
        private readonly IDialogService _dialogService;
        [JsonIgnore]
        private readonly EventSyncHelper _eventSyncHelper;
        [JsonIgnore]
        private readonly IEventManager _eventManager;
        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;
        [JsonIgnore]
        private readonly ILocalNotificationManager _localNotificationManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;

        public bool IsOverdue
        {
            get => _isOverdue;
            set => SetField(ref _isOverdue, value);
        }

        public string EventDate
        {
            get => _eventDate;
            set => SetField(ref _eventDate, value);
        }

        public string OrderId
        {
            get => _orderId;
            set => SetField(ref _orderId, value);
        }

        public string EventName
        {
            get => _eventName;
            set => SetField(ref _eventName, value);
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

        public ICommand DoneCommand { get; }
        public ICommand DismissCommand { get; }
        public ICommand PostponeCommand { get; }
        public ICommand OkCommand { get; }
        /// <summary>
        /// A plain auto-property without SetField, so its changes raise no property-changed
        /// notification; it is set true on initialization and false once the popup has closed.
        /// </summary>
        public bool IsVisible { get; private set; }

        public EventNotificationViewModel(IDialogService dialogService, EventSyncHelper eventSyncHelper, IEventManager eventManager, IEventNotificationService eventNotificationService, ILocalNotificationManager localNotificationManager, ISharedPreferences sharedPreferences)
        {
            _dialogService = dialogService;
            _eventSyncHelper = eventSyncHelper;
            //Reason: OnCompleted callback on Event Changed was not triggered intime when marking event as Done from Notification. So we have to pass OwnerModel to call its callbacks when its own working is done.
            _eventSyncHelper.SetOwnerModel(this);
            _eventManager = eventManager;
            _eventNotificationService = eventNotificationService;
            _localNotificationManager = localNotificationManager;
            _sharedPreferences = sharedPreferences;

            DoneCommand = new CustomCommand(async () =>
            {
                await MarkAsDone();
            });
            DismissCommand = new CustomCommand(async () =>
            {
                await Dismiss();
            });
            PostponeCommand = new CustomCommand(Postpone);
            OkCommand = new CustomCommand(HandleOkCommand);
            // Each option's Id equals its position in this list, and OnInitializeAsync relies on
            // that when it indexes the list with the stored Id.
            PostponeTimes = new List<PostponeTimeViewModel>
            {
                new PostponeTimeViewModel(0, string.Format(SharedStrings.EventNotification_Minutes, 5), TimeSpan.FromMinutes(5)),
                new PostponeTimeViewModel(1, string.Format(SharedStrings.EventNotification_Minutes, 15), TimeSpan.FromMinutes(15)),
                new PostponeTimeViewModel(2, string.Format(SharedStrings.EventNotification_Hour, 1), TimeSpan.FromHours(1)),
                new PostponeTimeViewModel(3, string.Format(SharedStrings.EventNotification_Hours, 4), TimeSpan.FromHours(4))
            };
        }

        protected override Task OnInitializeAsync()
        {
            IsVisible = true;
            // The stored value is used as a list index, so it must be 0 to 3; any other value
            // makes the indexer throw.
            int eventPostponeId = _sharedPreferences.LastUsedEventPostponeId;
            SelectedPostponeTime = PostponeTimes[eventPostponeId];
            _model = _eventManager.GetEventModelById(Context.NotificationModel.EventId);

            // If no event exists for the id, the display fields stay unset and the popup still
            // opens.
            if (_model != null)
            {
                IsOverdue = Context.NotificationModel.IsOverdue;
                // Uses the status-change date only when the event is still in Default status and
                // has one; otherwise it uses the overdue date, or an empty string when that is
                // missing too.
                EventDate = _model.Status != EventStatus.Default || _model.StatusChangedDate == null
                    ? (_model.OverdueDateTime == null ? string.Empty : DateHelper.GetDateStringWithOptionalYear(_model.OverdueDateTime.Value, true, true, false))
                    : DateHelper.GetDateStringWithOptionalYear(_model.StatusChangedDate.Value, true, true, false);
                OrderId = _model.OrderInfo;
                EventName = _model.Name;
            }
            return Task.FromResult(true);
        }

        private async Task MarkAsDone()
        {
            // The notification is marked Dismissed before the event is completed, so its state is
            // already recorded even if completing or syncing throws afterwards.
            _localNotificationManager.SetState(Context.NotificationModel.Id, NotificationState.Dismissed);
            var model = _eventManager.GetEventModelById(Context.NotificationModel.EventId);

            // The helper reports through the callback whether unsynchronised events remain, and
            // the callback can navigate to the sync screen before the popup closes.
            await _eventSyncHelper.SetEventDone(model, UnsynchronisedEventsCallback);

            await OnCloseAction();
        }

        private async Task Dismiss()
        {
            _localNotificationManager.SetState(Context.NotificationModel.Id, NotificationState.Dismissed);
            var model = _eventManager.GetEventModelById(Context.NotificationModel.EventId);

            // Unlike the other handlers, this one does not close the popup itself; the helper
            // calls OnSaveAction with the chosen picker item, and OnSaveAction closes it.
            await _eventSyncHelper.SetEventDismissed(model, OnSaveAction);
        }

        private async Task OnSaveAction(PickerItem pickerItem, EventModel model)
        {
            // If the sync throws, IsBusy is left true and the popup stays open.
            IsBusy = true;
            await _eventSyncHelper.SyncDismissWithReason((int)pickerItem.Key, model);
            IsBusy = false;

            await OnCloseAction();
        }

        private async Task Postpone()
        {
            var oldNotificationModel = Context.NotificationModel;
            // The delta runs from the original notification time to now, plus the chosen span, so
            // the new time works out to now plus the span: an original time of 10:00, a current
            // time of 10:07 and 15 minutes chosen give a delta of 22 minutes and a new time of
            // 10:22.
            var notificationDelta = DateTime.Now - oldNotificationModel.NotificationDateTime + SelectedPostponeTime.Value;
            var newNotificationDateTime = oldNotificationModel.NotificationDateTime + notificationDelta;

            _localNotificationManager.SetState(oldNotificationModel.Id, NotificationState.Postponed, notificationDelta);
            // The choice is remembered so that the next popup preselects it.
            _sharedPreferences.LastUsedEventPostponeId = SelectedPostponeTime.Id;
            // Reschedules under the same notification id and keeps its overdue flag.
            _eventNotificationService.PostponeScheduledNotification(oldNotificationModel.EventId, newNotificationDateTime, oldNotificationModel.Id, oldNotificationModel.IsOverdue);

            await OnCloseAction();
        }

        private async Task HandleOkCommand()
        {
            _localNotificationManager.SetState(Context.NotificationModel.Id, NotificationState.Dismissed);

            await OnCloseAction();
        }

        private async Task OnCloseAction()
        {
            await _dialogService.ClosePopupAsync();
            // Cleared only after the dialog service has finished closing the popup.
            IsVisible = false;
        }

        private async Task UnsynchronisedEventsCallback(bool needsSync)
        {
            // When nothing needs syncing, MarkAsDone simply goes on to close the popup.
            if (needsSync)
            {
                // Replaces the navigation stack with the sync screen and requests a manual sync.
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(NorbeVio.Sync.Enums.SyncType.Manual));

            }
        }

        /// <summary>
        /// Carries the notification that opened the popup; the handlers read its Id, EventId,
        /// NotificationDateTime and IsOverdue.
        /// </summary>
        public class NavigationData
        {
            public EventNotificationModel NotificationModel { get; private set; }

            public NavigationData(EventNotificationModel notificationModel)
            {
                NotificationModel = notificationModel;
            }
        }

    }
}
