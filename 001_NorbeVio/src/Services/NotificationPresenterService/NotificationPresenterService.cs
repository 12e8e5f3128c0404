/*
 * Holds back UI notification actions until navigation is idle, no popup is shown and no sync is
 * running. Init creates the queue and starts a repeating five-second timer, and each tick runs at
 * most one queued action when those conditions hold. SubscribeToExecution runs an action right
 * away only when the queue is empty and the conditions hold, and otherwise appends it. Init must
 * run before SubscribeToExecution, because the queue is null until then.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using NorbeVio.Core.Navigation;
using NorbeVio.Sync;
using Xamarin.Forms;

namespace NorbeVio.Services.NotificationPresenterService
{
    public class NotificationPresenterService : INotificationPresenterService
    {
        private static TimeSpan CheckingFrequency => TimeSpan.FromSeconds(5);

        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;

        private ConcurrentQueue<Action> _notificationQueue;

        public bool HasEnqueuedItems => _notificationQueue?.Any() == true;
        
        public bool CanExecuteFromQueue => HasEnqueuedItems 
                                           && !_navigationService.Model.IsNavigating 
                                           && !_dialogService.PopupIsPresent 
                                           && !SyncClient.IsSyncRunning;
        
        /// <summary>
        /// Requiring an empty queue keeps earlier queued actions ahead of new ones, so actions run
        /// in arrival order.
        /// </summary>
        public bool CanExecuteImmediately => _notificationQueue != null
                                             && !_notificationQueue.Any() 
                                             && !_navigationService.Model.IsNavigating 
                                             && !_dialogService.PopupIsPresent 
                                             && !SyncClient.IsSyncRunning;

        public NotificationPresenterService(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }
        
        public void Init()
        {
            _notificationQueue = new ConcurrentQueue<Action>();
            Device.StartTimer(CheckingFrequency, () =>
            {
                // One action per tick: three queued actions need at least three ticks, so at least
                // 15 seconds.
                if (CanExecuteFromQueue && _notificationQueue.TryDequeue(out var action))
                {
                    action?.Invoke();
                }
                return true; //loop forever
            });
        }
        
        public void SubscribeToExecution(Action action)
        {
            if (CanExecuteImmediately)
            {
                action?.Invoke();
            }
            else
            {
                _notificationQueue.Enqueue(action);
            }
        }
    }
}
