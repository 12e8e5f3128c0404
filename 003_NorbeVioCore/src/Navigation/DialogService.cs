/*
 * Shows alerts, popups and toasts on the current page of the app's main page, and holds toasts
 * back while navigation or a command is running. ShowPopupAsync resolves a view model from the
 * container and initializes it on a worker task. It then resolves, binds and shows the view on the
 * main thread, sending timings to analytics. While IsNavigating is set or a CustomCommand is
 * executing, ShowToast queues messages; DisplayToastsQueue drains them after each executed
 * command, with an auto-reset event allowing one drain at a time. Constructing a new instance
 * disposes the previous one, which removes its command subscription.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Core.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
    [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
    public class DialogService : IDialogService, IDisposable
    {
        private IContentAnalytics _analytics;
        private IContainer Container { get; }
        /// <summary>
        /// Resolved from the container on first use and then cached, so the constructor needs only
        /// the container.
        /// </summary>
        private IContentAnalytics Analytics => _analytics ?? (_analytics = Container.Resolve<IContentAnalytics>());
        /// <summary>
        /// Null when the main page does not implement IMainPage or has no current page.
        /// </summary>
        private Page DialogPage => (Application.Current.MainPage as IMainPage)?.CurrentPage;
        /// <summary>
        /// Returns null when there is no current page, but throws when a current page exists that
        /// cannot host popups, so "no page" and "wrong page" stay distinct.
        /// </summary>
        private IPopupAwarePage PopupPage
        {
            get
            {
                Page page = DialogPage;

                if (page != null && !(page is IPopupAwarePage))
                {
                    throw new NotSupportedException($"Page {page.GetType()} must implement {nameof(IPopupAwarePage)}. {Environment.StackTrace}");
                }

                return page as IPopupAwarePage;
            }
        }

        private ILayoutViewModel _model;
        /// <summary>
        /// Lazily resolved and cached; ShowToast, EnqueueToast and ShowPopupAsync all read
        /// IsNavigating through this same instance.
        /// </summary>
        private ILayoutViewModel LayoutModel
        {
            get
            {
                if (_model == null)
                {
                    _model = Container.Resolve<ILayoutViewModel>();
                }

                return _model;
            }
        }

        /// <summary>
        /// Holds messages that ShowToast held back, in arrival order, until DisplayToastsQueue
        /// shows them.
        /// </summary>
        private readonly ConcurrentQueue<string> _toastQueue = new ConcurrentQueue<string>();
        private readonly string _defaultOkButton;
        /// <summary>
        /// Mode label passed to analytics for every popup shown here.
        /// </summary>
        private readonly string _navigationMode = "Popup";
        /// <summary>
        /// Created signaled so the first DisplayToastsQueue can enter; WaitOne(0) takes it and
        /// resets it automatically.
        /// </summary>
        private AutoResetEvent _lock = new AutoResetEvent(true);

        private static DialogService _instance;

        /// <summary>
        /// Disposing the previous static instance unsubscribes its handler, so one executed command
        /// does not start a drain on two services.
        /// </summary>
        public DialogService(IContainer container, string defaultOkButton)
        {
            if (_instance != null)
            {
                _instance.Dispose();
            }

            _instance = this;

            Container = container;
            _defaultOkButton = defaultOkButton;

            // Every executed CustomCommand triggers an attempt to drain the toast queue.
            CustomCommand.OnCommandExecuted += CustomCommand_OnCommandExecuted;
        }

        public void Dispose()
        {
            CustomCommand.OnCommandExecuted -= CustomCommand_OnCommandExecuted;

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Must be async void to match the event; DisplayToastsQueue catches its own exceptions, so
        /// none escape here.
        /// </summary>
        private async void CustomCommand_OnCommandExecuted()
        {
            await DisplayToastsQueue();
        }

        /// <summary>
        /// False when there is no current page; throws through PopupPage when the page cannot host
        /// popups.
        /// </summary>
        public bool PopupIsPresent => PopupPage?.IsPopupVisible == true;

        public async Task ShowMessage(string message)
        {
            await ShowMessage(message, string.Empty, this._defaultOkButton);
        }

        public async Task ShowMessage(string message, string title)
        {
            await ShowMessage(message, title, this._defaultOkButton);
        }

        public async Task ShowMessage(string message, string title, string buttonText, Func<Task> afterHideCallback = null)
        {
            // The outer await waits for the lambda to be run on the main thread, and the inner
            // await waits for the alert to be dismissed, so the callback runs only after the user
            // closes it.
            await await ThreadHelper.BeginInvokeOnMainThreadAsync<Task>(async () =>
            {
                await DialogPage.DisplayAlert(title, message, buttonText);
            });

            if (afterHideCallback != null)
            {
                await afterHideCallback();
            }
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Func<bool, Task> afterHideCallback = null)
        {
            // Same double await as above; the result is the user's choice from the alert's two
            // buttons.
            bool result = await await ThreadHelper.BeginInvokeOnMainThreadAsync<Task<bool>>(async () =>
            {
                return await DialogPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            });

            if (afterHideCallback != null)
            {
                // The callback receives the same value this method returns.
                await afterHideCallback(result);
            }

            return result;
        }

        public async Task<TViewModel> ShowPopupAsync<TViewModel, TContext>(TContext viewModelContext, PopupViewSettings viewSettings, bool makeCallingThreadWaitForPopupClose = true,
            bool animate = true, bool cancellable = true, bool ignorePresentingFirstViewController = false)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            // Records the last step reached; the catch block adds it to the error log to locate
            // the failure.
            string codeState = "Entry";
            try
            {
                Type popupType = typeof(TViewModel);

                Logger.Info($"#{Environment.CurrentManagedThreadId} Popup -> {popupType.Name}");

                codeState = "After typeof(TViewModel)";

                // IsNavigating stays true from here until the popup is on screen, which also makes
                // ShowToast queue toasts meanwhile. It is also reset if an exception is thrown.
                LayoutModel.IsNavigating = true;

                codeState = "After LayoutModel";

                // Total time starts here, so it includes view model resolution, initialization,
                // view display and post-display initialization.
                var totalStart = DateTime.Now;

                // A settings object is needed so Animate and IsCancellable can be set and its
                // completion source awaited later.
                if (viewSettings == null)
                {
                    viewSettings = new PopupViewSettings();
                }

                viewSettings.Animate = animate;
                viewSettings.IsCancellable = cancellable;

                codeState = "After PopupViewSettings";

                // Resolution and initialization run on a worker task; only view work is sent to
                // the main thread.
                var vm = await Task.Run(async () =>
                {
                    codeState = "Task.Run entered";

                    TViewModel popupViewModel = Container.Resolve<TViewModel>();

                    codeState = "After Container.Resolve";

                    // The two tuple items are passed as the last two arguments of SendMetrics.
                    var tupleImagesSizes = Analytics.LogContext(popupViewModel, viewModelContext, _navigationMode);

                    codeState = "After Analytics.LogContext";

                    DateTime initStart = DateTime.Now;
                    await popupViewModel.InitializeAsyncInternal(viewModelContext);

                    codeState = "After InitializeAsyncInternal";

                    int initTime = Analytics.GetElapsedMilliseconds(initStart);

                    codeState = "After Analytics.GetElapsedMilliseconds";

                    // Written inside the main-thread lambda and read after it is awaited, for the
                    // metrics call.
                    int viewCreationTime = 0, viewBindingTime = 0, viewDisplayingTime = 0;

                    await ThreadHelper.BeginInvokeOnMainThread(async () =>
                    {
                        codeState = "Entered ThreadHelper.BeginInvokeOnMainThread";
                        DateTime viewCreationStarttime = DateTime.Now;
                        View popupView = Container.ResolveViewFor(popupType);
                        viewCreationTime = Analytics.GetElapsedMilliseconds(viewCreationStarttime);

                        codeState = "After Container.ResolveViewFor";

                        if (popupView == null)
                        {
                            codeState = "popupView == null";
                        }

                        DateTime viewBindingStarttime = DateTime.Now;

                        popupView.BindingContext = popupViewModel;

                        viewBindingTime = Analytics.GetElapsedMilliseconds(viewBindingStarttime);

                        codeState = "After popupView.BindingContext";

                        DateTime viewDisplayingStart = DateTime.Now;

                        if (PopupPage == null)
                        {
                            codeState = "PopupPage == null";
                        }

                        await PopupPage.ShowPopupAsync(popupView, viewSettings ?? new PopupViewSettings());

                        codeState = "PopupPage.ShowPopupAsync";

                        // Views that implement IInvalidatableView get Invalidate(false) once the
                        // popup has been shown.
                        var invalidatable = popupView as IInvalidatableView;

                        if (invalidatable != null)
                        {
                            await invalidatable.Invalidate(false);
                        }

                        codeState = "After Analytics.GetElapsedMilliseconds";

                        viewDisplayingTime = Analytics.GetElapsedMilliseconds(viewDisplayingStart);
                    });

                    // Clearing the flag here lets later toasts be shown directly and queued ones
                    // drained.
                    LayoutModel.IsNavigating = false;

                    var viewUpdatingStart = DateTime.Now;
                    // Runs after the popup is shown; its time is added to the initialization time
                    // in the metrics, e.g. 40 ms init plus 10 ms updating sends 50.
                    await popupViewModel.InitializeAsyncPagePresentedInternal();
                    var viewUpdatingTime = Analytics.GetElapsedMilliseconds(viewUpdatingStart);
                    var totalEnd = Analytics.GetElapsedMilliseconds(totalStart);

                    Analytics.SendMetrics(popupType, null, _navigationMode, totalEnd, viewDisplayingTime, initTime + viewUpdatingTime, viewCreationTime, viewBindingTime, tupleImagesSizes.Item1, tupleImagesSizes.Item2);

                    return popupViewModel;
                });

                // When true, the caller resumes only after the popup signals
                // PopupClosedTaskCompletionSource; otherwise the view model is returned while the
                // popup is still open. A popup the user cannot cancel is closed by the caller, so
                // the caller is never held for it.
                if (makeCallingThreadWaitForPopupClose && cancellable)
                {
                    await viewSettings.PopupClosedTaskCompletionSource.Task;
                }

                return vm;
            }
            catch (Exception ex)
            {
                Logger.Error("ShowPopupAsync issue (tfs146437), state : " + codeState + Environment.StackTrace, ex);
                // Uses the field rather than LayoutModel so the catch block never resolves the
                // model; the rethrow keeps the original stack trace.
                if (_model != null)
                {
                    _model.IsNavigating = false;
                }
                throw;
            }
        }

        public async Task ClosePopupAsync()
        {
            await ThreadHelper.BeginInvokeOnMainThread(async () =>
            {
                // Throws NotSupportedException when the current page cannot host popups.
                await PopupPage.ClosePopupAsync();
            });
        }

        public async Task ShowErrorMessage<TViewModel>(ErrorMessage errorMessage, PopupViewSettings popupViewSettings)
            where TViewModel : ContentViewModel<ErrorMessage>
        {
            // Logs message and details before showing; with default arguments the caller waits
            // until the user closes the error popup.
            Logger.Error(errorMessage.Message + Environment.NewLine + errorMessage.Details);
            await this.ShowPopupAsync<TViewModel, ErrorMessage>(errorMessage, popupViewSettings);
        }

        /// <summary>
        /// True while navigating or while any CustomCommand executes; toasts are then queued rather
        /// than shown.
        /// </summary>
        private bool EnqueueToast => LayoutModel == null || LayoutModel.IsNavigating || CustomCommand.IsCommandExecuting;

        public async Task ShowToast(string message)
        {
            try
            {
                // Null messages are dropped, not queued.
                if (message == null)
                {
                    return;
                }

                if (EnqueueToast)
                {
                    Logger.Info($"EnqueueToast : {message},IsNavigating : {LayoutModel?.IsNavigating},IsCommandExecuting : {CustomCommand.IsCommandExecuting}");
                    _toastQueue.Enqueue(message);
                    return;
                }

                Logger.Info("DisplayToast : " + message);

                await DisplayToast(message);
            }
            catch (NullReferenceException ex)
            {
                // Only null reference failures are caught and logged; other exceptions reach the
                // caller. The log text names whichever of the checked values was null or set.
                string messageTail = $"Toast issue (tfs129051) {message}, cause : ";

                if (LayoutModel == null)
                {
                    messageTail += "LayoutModel";
                }
                else if (LayoutModel.IsNavigating)
                {
                    messageTail += "IsNavigating,";
                }

                if (CustomCommand._commandStack == null)
                {
                    messageTail += "_commandStack";
                }

                Logger.Error(messageTail + Environment.StackTrace, ex);
            }
        }

        private async Task DisplayToast(string message)
        {
            // On UWP the toast becomes an alert with the default button and is awaited until
            // dismissed, so a drain there waits on each alert in turn.
            if (Device.RuntimePlatform == Device.UWP)
            {
                await ShowMessage(message, string.Empty, _defaultOkButton);
                return;
            }

            // The platform toast is fetched as a global instance through DependencyService.
            var toast = DependencyService.Get<IToast>(DependencyFetchTarget.GlobalInstance);

            await ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                return toast.Show(message);
            });
        }

        public async Task DisplayToastsQueue()
        {
            try
            {
                // Returns at once; if another drain holds the event this call skips the drain,
                // while the finally block still signals the event.
                if (_lock.WaitOne(0))
                {
                    if (_toastQueue.IsEmpty)
                    {
                        return;
                    }

                    if (EnqueueToast)
                    {
                        Logger.Info($"DisplayToastsQueue - EnqueueToast : IsNavigating : {LayoutModel?.IsNavigating},IsCommandExecuting : {CustomCommand.IsCommandExecuting}");
                        // Retries every 200 ms while navigation or a command is in progress; for
                        // example, one second of navigation gives about five retries before the
                        // queue is shown.
                        ThreadHelper.FireAndForget(async () =>
                        {
                            await Task.Delay(200);
                            await DisplayToastsQueue();
                        });
                        return;
                    }

                    Logger.Info("DisplayToastsQueue - Show");

                    // Each message goes back through ShowToast, which checks EnqueueToast again;
                    // if navigation starts mid-drain the remaining toasts stay queued instead
                    // of shown.
                    while (!EnqueueToast && _toastQueue.TryDequeue(out string message))
                    {
                        await ShowToast(message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, because this runs from an async void event
                // handler.
                Logger.Error("DisplayToastsQueue : " + Environment.StackTrace, ex);
            }
            finally
            {
                // Signals the event so the next command or retry can drain the queue.
                _lock.Set();
            }
        }
    }
}
