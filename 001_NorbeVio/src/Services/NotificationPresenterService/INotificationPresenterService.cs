/*
 * Declares a queued presenter contract: an init call, three read-only state flags, and
 * registration of an Action callback for execution.
 */
using System;

namespace NorbeVio.Services.NotificationPresenterService
{
    public interface INotificationPresenterService
    {
        void Init();

        bool HasEnqueuedItems { get; }
        
        bool CanExecuteFromQueue { get; }

        bool CanExecuteImmediately { get; }

        void SubscribeToExecution(Action action);
    }
}
