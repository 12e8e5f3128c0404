/*
 * Sends event changes (dismiss, done, new date) and per-order status refreshes through the sync
 * manager, and reports the outcome on a view model supplied beforehand. Dismiss, done and date
 * actions each build a check item through the event manager, await the sync manager's
 * ChangeEventState, and pass the result to one shared handler. That handler reads an error code
 * from an XML reply on success and applies the change locally when the sync did not succeed.
 * SetOwnerModel must be called before any action, because every action reaches OwnerModel.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Events.ContextDialogs;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using NorbeVio.Sync;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorbeVio.Content.Events.Helpers
{
    public class EventSyncHelper
    {
        private readonly IEventManager _eventManager;
        private readonly SyncManager _syncManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ICategoryManager _categoryManager;
        private readonly IEventNotificationService _eventNotificationService;
        private const string ErrorCodeTag = "ErrorCode";

        private ContentViewModel _ownerModel;
        /// <summary>
        /// Throws InvalidOperationException until SetOwnerModel has been called, so a missing owner
        /// surfaces at first use rather than as a null reference.
        /// </summary>
        public ContentViewModel OwnerModel => _ownerModel ?? throw new InvalidOperationException("OwnerModel not set");

        public EventSyncHelper(IEventManager eventManager, SyncManager syncManager, ISharedPreferences sharedPreferences, ICategoryManager categoryManager, IEventNotificationService eventNotificationService)
        {
            _eventManager = eventManager;
            _syncManager = syncManager;
            _sharedPreferences = sharedPreferences;
            _categoryManager = categoryManager;
            _eventNotificationService = eventNotificationService;
        }


        public void SetOwnerModel(ContentViewModel ownerModel)
        {
            _ownerModel = ownerModel;
        }

        public async Task SyncDismissWithReason(int dismissalReasonKey, EventModel eventModel)
        {
            // The reason key travels as its decimal text, so key 3 becomes "3"; the
            // undismissed-with-category path uses "0".
            var checkItemForDismissal = _eventManager.CreateCheckItemForDismissal(eventModel, dismissalReasonKey.ToString());
            var result = await _syncManager.ChangeEventState(checkItemForDismissal);
            await HandleSyncResultWithNewState(result, eventModel, Bll.Enums.EventStatus.Dismissed, null, dismissalReasonKey);
        }

        /// <summary>
        /// When newEventDateTime is null, newEventState must have a value for the local fallback;
        /// otherwise .Value throws and the catch below turns it into the sync error toast.
        /// </summary>
        private async Task HandleSyncResultWithNewState(SyncResult result, EventModel eventModel, Bll.Enums.EventStatus? newEventState, DateTime? newEventDateTime = null, int reasonForDismissal = 0)
        {
            try
            {
                if (result.GetSyncResultCode() == SyncResultEnum.Success)
                {
                    // Expects the reply's root to have a direct child named ErrorCode: for
                    // example, ErrorCode 0 reschedules notifications and ErrorCode 5 shows the
                    // update-failed toast. If the element is absent, .Value throws and the catch
                    // handles it; if the text is not an integer, neither branch runs and nothing
                    // is shown.
                    if (Int32.TryParse(XDocument.Parse(result.ResultText).Root
                        .Elements().FirstOrDefault(element => element.Name == ErrorCodeTag).Value, out int value))
                    {
                        if (value == 0)
                        {
                            _eventNotificationService.ScheduleNotifications();
                        }
                        else
                        {
                            await OwnerModel.Dialog.ShowToast(SharedStrings.EventsList_UpdateFailed);
                        }
                    }
                }
                else
                {
                    // On a non-success sync the change is stored locally instead; a date change
                    // takes precedence, so the state argument is ignored whenever a date is given.
                    if (newEventDateTime != null)
                    {
                        _eventManager.ChangeEventDate(eventModel.EventId, newEventDateTime.Value);
                    }
                    else
                    {
                        _eventManager.ChangeEventState(eventModel.EventId, newEventState.Value, reasonForDismissal);
                    }
                }

            }
            catch (Exception)
            {
                // Any failure here, including malformed XML in ResultText, ends in the generic
                // sync error toast.
                await OwnerModel.Dialog.ShowToast(SharedStrings.Sync_ErrorWhileSync);
            }
        }

        public async Task SetEventDismissed(EventModel eventModel, Func<PickerItem, EventModel, Task> onSaveAction, Func<Task> loadItemsCallback = null)
        {
            var categories = _categoryManager.GetEventDismissalCategoryModels().Select(category => new PickerItem(category.Id, category.Name)).ToList();
            // With dismissal categories available, the user picks one in a popup and onSaveAction
            // receives the choice; with none, dismissal is synced at once with reason "0".
            if (categories.Any())
            {
                var eventDismisialModel = new DismissalViewModel.NavigationData(categories, eventModel, onSaveAction);
                await OwnerModel.Dialog.ShowPopupAsync<DismissalViewModel, DismissalViewModel.NavigationData>(eventDismisialModel,
                PopupStyles.Default());
            }
            else
            {
                OwnerModel.IsBusy = true;
                var checkItemForDismissal = _eventManager.CreateCheckItemForDismissal(eventModel, "0");
                var result = await _syncManager.ChangeEventState(checkItemForDismissal);
                // Here the busy flag is cleared before the result is handled, whereas the done and
                // date actions keep it set until the handler, including any toast, finishes.
                OwnerModel.IsBusy = false;
                await HandleSyncResultWithNewState(result, eventModel, Bll.Enums.EventStatus.Dismissed, null, 0);
                if (loadItemsCallback != null)
                {
                    await loadItemsCallback();
                }
            }
        }

        public async Task SetEventDone(EventModel eventModel, Func<bool, Task> unsynchronisedEventsCallback, Func<Task> loadItemsCallback = null)
        {
            OwnerModel.IsBusy = true;
            var checkItemForSetStatusDone = _eventManager.CreateCheckItemForSetStatusDone(eventModel);
            var result = await _syncManager.ChangeEventState(checkItemForSetStatusDone);
            await HandleSyncResultWithNewState(result, eventModel, Bll.Enums.EventStatus.Done);
            OwnerModel.IsBusy = false;
            if (loadItemsCallback != null)
            {
                await loadItemsCallback();
            }
        }

        public async Task SetEventDateTime(EventModel eventModel, DateTime? newDateTime, Func<Task> loadItemsCallback = null)
        {
            OwnerModel.IsBusy = true;
            // newDateTime must have a value; .Value throws here, outside the handler's try, if it
            // is null.
            var checkItemForSetStatusDone = _eventManager.CreateCheckItemForChangeDate(eventModel, newDateTime.Value);
            var result = await _syncManager.ChangeEventState(checkItemForSetStatusDone);
            await HandleSyncResultWithNewState(result, eventModel, null, newDateTime);
            OwnerModel.IsBusy = false;
            if (loadItemsCallback != null)
            {
                await loadItemsCallback();
            }
        }

        public async Task ExecuteRefreshCommand(int orderId, Func<bool, Task> afterHideCallback, Func<Task> loadItemsCallback = null)
        {
            // Refreshing is refused while local changes are pending; the message dialog receives
            // afterHideCallback instead of a sync taking place.
            if (_eventManager.HasUnsynchronisedEvents())
            {
                await OwnerModel.Dialog.ShowMessage(SharedStrings.EventsList_FullSyncRequired, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel, afterHideCallback);
            }
            else
            {
                OwnerModel.IsBusy = true;
                var resultText = _eventManager.CreateCheckItemNumberFromOrderId(orderId);
                // The returned result is not inspected, so the steps below run whatever the status
                // request yields.
                await _syncManager.GetEventStatus(resultText);

                OwnerModel.IsBusy = false;
                if (loadItemsCallback != null)
                {
                    await loadItemsCallback();
                }
                // Stores the refresh time per order in local time, after the list reload, then
                // reschedules notifications from the refreshed data.
                _sharedPreferences.SetLastSyncDateForOrderEvent(orderId, DateTime.Now);
                _eventNotificationService.ScheduleNotifications();
            }
        }
    }
}
