/*
 * Runs a stack-based page navigator for a Xamarin.Forms app, keeping a model stack and a matching
 * view stack in step. Public navigation calls all funnel into NavigateToAsyncInternal, which
 * completes any still-pending earlier requests and then does the work on a background task guarded
 * by a semaphore. It mutates both stacks, initialises or reactivates the top model, and hands a
 * master view and an optional detail view to the layout adapter through ApplyView. Database-change
 * and command events, plus messenger messages for viewport changes and the back button, feed back
 * into the currently shown models. Each new instance disposes the previous one held in a static
 * field, so only the newest instance stays subscribed to the static events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Logging;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
    public class NavigationService : INavigationService, IDisposable
    {
        /// <summary>
        /// Pairs a pending navigation's completion source with the target model type, so a later
        /// navigation can complete it early.
        /// </summary>
        private class NavigationRequest
        {
            public NavigationRequest(TaskCompletionSource<bool> tcs, Type viewModelType)
            {
                Tcs = tcs;
                ViewModelType = viewModelType;
            }

            public TaskCompletionSource<bool> Tcs
            {
                get;
                private set;
            }

            public Type ViewModelType
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Top of the stack is the shown model; it is not readonly because InitializeAsync swaps in
        /// a persisted stack. Each entry lines up by position with _viewStack.
        /// </summary>
        private Stack<ContentViewModel> _modelStack;
        /// <summary>
        /// Holds requests whose completion sources have not yet been completed by a newer
        /// navigation call.
        /// </summary>
        private ConcurrentQueue<NavigationRequest> _navigationRequests = new ConcurrentQueue<NavigationRequest>();

        private ILayoutAdapter _layout;
        private IMessenger _messenger;
        private IStatePersistenceService _statePersistence;
        private IContentAnalytics _analytics;

        private readonly IContainer _container;
        /// <summary>
        /// Same order and depth as _modelStack; code throughout pops and pushes both together to
        /// keep that pairing.
        /// </summary>
        private readonly Stack<View> _viewStack;
        /// <summary>
        /// Created with an initial count of 2, so up to two navigation bodies can hold it at the
        /// same time.
        /// </summary>
        private readonly SemaphoreSlim _mutex;
        /// <summary>
        /// Lets the constructor find and dispose the instance it replaces.
        /// </summary>
        private static NavigationService _instance;
        private ILayoutViewModel _model;

        /// <summary>
        /// These services are resolved from the container on first use and cached, so construction
        /// does not require them to be registered yet.
        /// </summary>
        private ILayoutAdapter Layout => _layout ?? (_layout = _container.Resolve<ILayoutAdapter>());
        private IMessenger Messenger => _messenger ?? (_messenger = _container.Resolve<IMessenger>());
        private IStatePersistenceService StatePersistence => _statePersistence ?? (_statePersistence = _container.Resolve<IStatePersistenceService>());
        private IContentAnalytics Analytics => _analytics ?? (_analytics = _container.Resolve<IContentAnalytics>());

        /// <summary>
        /// Replaces any earlier instance as the single active one and hooks the static command and
        /// database events.
        /// </summary>
        public NavigationService(IContainer container)
        {
            // Disposing the old instance removes its static event handlers and messenger
            // subscriptions, so they do not fire on a navigator that is no longer current.
            if (_instance != null)
            {
                _instance.Dispose();
            }

            _instance = this;

            _container = container;
            _modelStack = new Stack<ContentViewModel>();
            _viewStack = new Stack<View>();
            _mutex = new SemaphoreSlim(2);

            // Both sources are static events, which is why Dispose must remove these handlers.
            CustomCommand.OnCommandExecuted += OnCommandExecuted;
            DatabaseChangesListener.OnDatabaseChangedEvent += OnDatabaseChanged;
        }

        /// <summary>
        /// Undoes the subscriptions made here and in InitializeAsync and frees the semaphore;
        /// navigations started afterwards would fail on the disposed semaphore.
        /// </summary>
        public void Dispose()
        {
            CustomCommand.OnCommandExecuted -= OnCommandExecuted;
            DatabaseChangesListener.OnDatabaseChangedEvent -= OnDatabaseChanged;
            Messenger.Unsubscribe<ViewportDimensionChangeMessage>(this);
            Messenger.Unsubscribe<BackButtonPressMessage>(this);
            _mutex.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks the platform for the real orientation and only broadcasts OrientationChangedMessage
        /// when it differs from the value stored on the layout model.
        /// </summary>
        private void OnViewportDimensionsChanged(object sender, ViewportDimensionChangeMessage message)
        {
            var currentOrientation = DependencyService.Get<IGetDeviceOrientation>().GetDeviceOrientation();

            if (currentOrientation != Model.Orientation)
            {
                Model.Orientation = currentOrientation;
                Messenger.Send(new OrientationChangedMessage(Model.Orientation));
            }
        }

        /// <summary>
        /// async void because it is a messenger handler; back presses that arrive while a
        /// navigation is running are dropped rather than queued.
        /// </summary>
        private async void OnNavigateBack(object sender, BackButtonPressMessage message)
        {
            if (Model.IsNavigating)
                return;

            await NavigateBackAsync();
        }

        /// <summary>
        /// Resolved lazily and cached; the layout model carries orientation, navigation and menu
        /// flags read throughout navigation.
        /// </summary>
        public ILayoutViewModel Model => _model ?? (_model = _container.Resolve<ILayoutViewModel>());

        public bool CanNavigateBack => CanNavigateBackInternal();

        /// <summary>
        /// Requires at least two models, so going back always leaves one page on screen.
        /// </summary>
        private bool CanNavigateBackInternal()
        {
            return _modelStack.Count > 1;
        }

        public IEnumerable<ContentViewModel> NavigationStack => _modelStack;

        /// <summary>
        /// Must run before any other navigation: it subscribes to messages, installs the layout
        /// page as MainPage, then either restores a persisted stack or opens TViewModel as the
        /// first page.
        /// </summary>
        public Task InitializeAsync<TViewModel, TContext>(TContext navigationContext = null)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            Messenger.Subscribe<ViewportDimensionChangeMessage>(this, OnViewportDimensionsChanged);
            Messenger.Subscribe<BackButtonPressMessage>(this, OnNavigateBack);

            // The layout page must implement IMainPage, because its IsPortrait value seeds
            // Model.Orientation.
            var page = Layout.Initialize();

            var mainPage = page as IMainPage;
            if (mainPage == null)
                throw new NotSupportedException($"{nameof(IMainPage)} not implemented.");

            Model.Orientation = mainPage.IsPortrait ?
                DeviceOrientation.Portrait :
                DeviceOrientation.Landscape;

            page.BindingContext = Model;
            Application.Current.MainPage = page;

            // With no persisted stack, this becomes a normal forward navigation that initialises
            // TViewModel with navigationContext.
            var persistedModelStack = StatePersistence.LoadState(typeof(Stack<ContentViewModel>))
                as Stack<ContentViewModel>;
            if (persistedModelStack == null)
            {
                return NavigateToAsync<TViewModel, TContext>(navigationContext);
            }

            try
            {
                // Restored models are adopted as they are; neither InitializeAsync nor the
                // Navigated event runs on this path.
                _modelStack = persistedModelStack;

                // Reverse yields bottom-first, so pushing each view in that order makes _viewStack
                // match _modelStack position by position.
                foreach (var model in _modelStack.Reverse())
                {
                    var viewModelType = model.GetType();
                    var view = _container.ResolveViewFor(viewModelType);
                    view.BindingContext = model;
                    _viewStack.Push(view);
                }

                // Shows the restored top page with no back-style animation and neither landscape
                // back flag set.
                return ApplyView(_modelStack.Peek(), _viewStack.Peek(), false, false, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Called when the app goes to sleep: if the top model's type has
        /// CloseViewWhenAppSleepAttribute with Close set, it navigates back so that page is not
        /// left open.
        /// </summary>
        public async void PersistState()
        {
            // Records the last step reached, so the logged error shows where the failure happened;
            // async void means exceptions must be caught here or they escape.
            string crashPlace = "";

            try
            {
                if (_modelStack?.Count > 0)
                {
                    crashPlace = "Before _modelStack.Peek";
                    var viewModelToClose = _modelStack.Peek();
                    crashPlace = "After _modelStack.Peek";

                    var closeWhenSleepAttribute = viewModelToClose.GetType().GetAttribute<CloseViewWhenAppSleepAttribute>(true);
                    crashPlace = "After closeWhenSleepAttribute";
                    if (closeWhenSleepAttribute != null && closeWhenSleepAttribute.Close)
                    {
                        crashPlace = "Before NavigateBackAsync";
                        await NavigateBackAsync();
                    }
                    crashPlace = "End";
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Crash place :" + crashPlace);
            }
        }

        /// <summary>
        /// Round-trips the current stack through save and load; the result only shows whether
        /// either step threw.
        /// </summary>
        public bool PersistStateTest()
        {
            try
            {
                StatePersistence.SaveState(_modelStack);
                StatePersistence.LoadState(typeof(Stack<ContentViewModel>));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lets other code check whether a view instance still sits anywhere in the navigation
        /// stack before reusing it.
        /// </summary>
        public bool IsViewInUse(View view)
        {
            return _viewStack.Contains(view);
        }

        public async Task NavigateBackAsync(ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
        {
            await NavigateBackAsync<object>(null, withCleanupTo, caller);
        }

        /// <summary>
        /// Pops to the previous page and passes result to its ReactivateAsync. On Android a refused
        /// back navigation, with only one page left, closes the application instead.
        /// </summary>
        public async Task NavigateBackAsync<TResult> (TResult result, ContentViewModel withCleanupTo = null, ContentViewModel caller = null) where TResult : class
        {
            var success = await NavigateToAsyncInternal<object, TResult>(
            NavigationMode.Backward,
            null,
            null,
            result,
            withCleanupTo,
            caller);

            if (Device.RuntimePlatform == Device.Android && !success)
            {
                DependencyService.Get<ILifeCycleService>()?.CloseApplication();
            }
        }

        /// <summary>
        /// Pushes a new TViewModel page; caller and withCleanupTo first trim the stack as explained
        /// in NavigateToAsyncInternal.
        /// </summary>
        public Task NavigateToAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            return NavigateToAsyncInternal<TContext, object>(
                NavigationMode.Forward,
                typeof(TViewModel),
                navigationContext,
                null,
                withCleanupTo,
                caller);
        }

        /// <summary>
        /// Like NavigateToAsync, but the current top page is popped and replaced rather than kept
        /// underneath.
        /// </summary>
        public Task NavigateInPlaceAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            return NavigateToAsyncInternal<TContext, object>(
                NavigationMode.InPlace,
                typeof(TViewModel),
                navigationContext,
                null,
                withCleanupTo);
        }

        /// <summary>
        /// Hides the main menu, then clears the whole stack so TViewModel becomes the only page.
        /// </summary>
        public Task NavigateToRootAsync<TViewModel, TContext>(TContext navigationContext = null)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            Model.IsMainMenuVisible = false;

            return NavigateToAsyncInternal<TContext, object>(
                NavigationMode.Root,
                typeof(TViewModel),
                navigationContext);
        }

        public event EventHandler Navigated;

        /// <summary>
        /// Shared body of all navigation modes. It returns at once with a task that completes with
        /// false only when a backward move is refused, and with true when the navigation finishes
        /// or a newer request supersedes it.
        /// </summary>
        private Task<bool> NavigateToAsyncInternal<TContext, TResult>(
            NavigationMode mode,
            Type viewModelType,
            TContext context,
            TResult result = null,
            ContentViewModel withCleanupTo = null,
            ContentViewModel caller = null)
            where TContext : class
            where TResult: class
        {
            // Set before queuing so back presses and database-change handlers ignore events until
            // the finally block clears it.
            Model.IsNavigating = true;
            NavigationRequest navigationRequest;

            // Completing older pending requests early releases their awaiting callers; their
            // background work later sees its completed task and skips binding and presenting.
            while (_navigationRequests.TryDequeue(out navigationRequest))
            {
                navigationRequest.Tcs.TrySetResult(true);
            }

            var tcs = new TaskCompletionSource<bool>();

            var currentNavigationRequest = new NavigationRequest(tcs, viewModelType);
            _navigationRequests.Enqueue(currentNavigationRequest);

            // Not awaited: callers observe progress only through tcs, and stack changes happen on
            // a pool thread, with view creation and binding marshalled to the main thread.
            Task.Run(async () =>
            {
                // Waits for a semaphore slot before touching either stack; the finally block
                // releases that slot on every exit path.
                await _mutex.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
                var totalStart = DateTime.Now;
                bool navigationHappenedSuccessfully = false;

                try
                {
                    // If the caller send goes back to a page that has been cleared from the stack
                    if (mode == NavigationMode.Backward && !CanNavigateBackInternal())
                    {
                        // A false result here is what makes NavigateBackAsync close the app on
                        // Android; the later TrySetResult(true) in finally has no effect once this
                        // is set.
                        tcs.TrySetResult(false);
                        return;
                    }

                    // Example with the top listed first: the stack is [M, D of type T, C] and
                    // navigation goes forward to T with caller C. C is at index 2 and D at index 1
                    // is the first replaceable match, so D is kept and only M is popped.
                    // AutoReplace then swaps D in place.
                    if (caller != null)
                    {
                        // If the caller is not in the stack the caller become the caller's root parent
                        if (!_modelStack.Contains(caller))
                        {
                            // A caller that has already left the stack is replaced by its root
                            // parent, which may itself be null; then no popping happens.
                            caller = caller.RootParent;
                        }

                        // Set the caller as model to keep
                        var modelToKeep = caller;

                        // If the navigation is not backward but switch media
                        if (mode != NavigationMode.Backward)
                        {
                            // Get the index of the caller page
                            var callerIndex = _modelStack.IndexOf(caller);

                            // If there is a page in depth
                            if (callerIndex > 0)
                            {
                                // Get this model
                                var modelInDepth = _modelStack.ElementAt(callerIndex - 1);

                                // Check if the model in depth is the same model type that is dealing with
                                if (ViewModelTypeReplaceableInDepth(viewModelType, context) == callerIndex - 1)
                                {
                                    // If it's the same we don't want to do a double pop, set the model in depth as last model to keep
                                    modelToKeep = modelInDepth;
                                }
                            }
                        }

                        // If the model to keep is still here, pop until the top of it (close upper modals)
                        if (modelToKeep != null && _modelStack.Contains(modelToKeep))
                        {
                            // Each popped model is disposed, while its view is simply dropped; the
                            // two pops stay paired to keep positions aligned.
                            while (_modelStack.Peek() != modelToKeep)
                            {
                                _viewStack.Pop();
                                _modelStack.Pop().Dispose();
                            }
                        }
                    }

                    // If the configuration is to remove all the views in the stack until a specified if exist
                    if (withCleanupTo != null)
                    {
                        // Runs after the caller trimming, so withCleanupTo is searched for in the
                        // already shortened stack.
                        RangeRemoveToSpecified(mode, withCleanupTo);
                    }

                    // Stays -1 for Backward and Root, and for an empty stack, so only Forward and
                    // InPlace can switch to AutoReplace.
                    var indexOfInDepthGoBackModel = -1;

                    // If we are moving forward or in place we should ckeck if the new context
                    // is interchangeable with one in the stack, 'indexOfInDepthGoBackModel' will be >= 0
                    // if we find one
                    if (_modelStack.Count > 0 && mode != NavigationMode.Backward && mode != NavigationMode.Root)
                    {
                        // Determine if there's another model we need to replace
                        if ((indexOfInDepthGoBackModel = ViewModelTypeReplaceableInDepth(viewModelType, context)) >= 0)
                        {
                            // A match deeper in the stack means this request returns to that page
                            // instead of stacking a second page of the same type with an
                            // equivalent context.
                            mode = NavigationMode.AutoReplace;
                        }
                    }

                    // viewCreationTime stays 0 whenever an existing view is reused, which the
                    // metrics below report as is.
                    View view = null;
                    var viewCreationTime = 0;

                    // Determine animation style
                    var navigationAnimationStyle = NavigationAnimationStyle.None;

                    var landscapeNavigateBackFromMaster = false;
                    var landscapeNavigateBackFromTopMostDetail = false;

                    // The landscape checks compare the caller's position with the current master's
                    // position, to decide whether only the detail pane or the master itself is
                    // being left.
                    if (mode == NavigationMode.Backward)
                    {
                        // Don't delete VM if we only closing the topmost details on landscape
                        if (!Model.IsPortrait)
                        {
                            var navigatingToPageIndex = _modelStack.IndexOf(caller);
                            var masterModelIndex = _modelStack.IndexOf(Model.CurrentMasterModel);
                            // Master sitting just below the caller means the top detail is
                            // closing, so ApplyView will show the destination alone as master.
                            if (masterModelIndex == navigatingToPageIndex + 1)
                            {
                                landscapeNavigateBackFromTopMostDetail = true;
                            }
                            else if (masterModelIndex == navigatingToPageIndex)
                            {
                                landscapeNavigateBackFromMaster = true;
                            }
                        }

                        // Going back from the master keeps the stack unchanged unless a cleanup
                        // was requested, in which case the top is popped as usual.
                        if (!landscapeNavigateBackFromMaster || withCleanupTo != null)
                        {
                            _viewStack.Pop();
                            _modelStack.Pop().Dispose();
                        }

                        // viewModelType is reset to the destination so the metrics name the page
                        // actually shown.
                        view = _viewStack.Peek();
                        viewModelType = _modelStack.Peek().GetType();
                        navigationAnimationStyle = NavigationAnimationStyle.Backward;
                    }
                    else if (mode == NavigationMode.AutoReplace)
                    {
                        // Pops exactly index entries, so the matching model ends on top; with
                        // index 0 nothing is popped and the current page itself is replaced.
                        for (var i = 0; i < indexOfInDepthGoBackModel; i++)
                        {
                            _viewStack.Pop();
                            _modelStack.Pop().Dispose();
                        }

                        navigationAnimationStyle = NavigationAnimationStyle.Backward;
                        view = _viewStack.Peek();
                        // The revealed page's model may choose a different animation for this
                        // context; otherwise the style stays Backward.
                        var model = GetModelFromView(view) as IAutoReplaceNavigationAnimationStyleResolver;
                        if (model != null)
                        {
                            navigationAnimationStyle = model.ResolveAutoReplaceNavigationAnimationStyle(context);
                        }

                        // Replacing the very top page with animation needs a new view instance,
                        // since the layout animates between two different views; in every other
                        // case the existing view is reused.
                        if (indexOfInDepthGoBackModel == 0 && Layout.IsAnimationSupported && navigationAnimationStyle != NavigationAnimationStyle.None)
                        {
                            var viewCreationStart = DateTime.Now;

                            // Views are built on the main thread because Xamarin.Forms elements
                            // must be created there; the await returns the view to this pool
                            // thread.
                            view = await ThreadHelper.BeginInvokeOnMainThreadAsync(() => _container.ResolveViewFor(viewModelType));
                            viewCreationTime = Analytics.GetElapsedMilliseconds(viewCreationStart);

                            // The model is resolved from the view's type, so the container decides
                            // which model type backs a view; only the model is replaced in the
                            // else branch.
                            var viewModel = _container.ResolveViewModelFor(view.GetType());

                            _viewStack.Pop();
                            _viewStack.Push(view);

                            _modelStack.Pop().Dispose();
                            _modelStack.Push(viewModel);
                        }
                        else
                        {
                            view = _viewStack.Peek();
                            var viewModel = _container.ResolveViewModelFor(view.GetType());

                            _modelStack.Pop().Dispose();
                            _modelStack.Push(viewModel);
                        }
                    }
                    else
                    {
                        // Covers Forward, InPlace and Root; the new view is created before
                        // anything is popped, so a failure to resolve it leaves the stack
                        // untouched.
                        var viewCreationStart = DateTime.Now;
                        view = await ThreadHelper.BeginInvokeOnMainThreadAsync(() => _container.ResolveViewFor(viewModelType));
                        viewCreationTime = Analytics.GetElapsedMilliseconds(viewCreationStart);

                        if (mode == NavigationMode.InPlace)
                        {
                            _viewStack.Pop();
                            _modelStack.Pop().Dispose();
                        }
                        else if (mode == NavigationMode.Root)
                        {
                            // Root clears views without disposing them but disposes each model,
                            // leaving both stacks empty before the single push below.
                            _viewStack.Clear();
                            while(_modelStack.Count > 0)
                            {
                                _modelStack.Pop().Dispose();
                            }
                        }

                        var viewModelInstance = _container.ResolveViewModelFor(view.GetType());

                        _viewStack.Push(view);
                        _modelStack.Push(viewModelInstance);

                        navigationAnimationStyle = NavigationAnimationStyle.Forward;
                    }

                    // FirstOrDefault on the projection takes the top model's attribute even when
                    // it is null; deeper modal pages do not affect the menu.
                    var modalAttribute = _modelStack
                        .Select(vm => vm.GetType().GetModalAttribute())
                        .FirstOrDefault();

                    // No modal attribute means menu and swipe are both on; with DisableSwipeOnly
                    // the menu stays usable but swipe is off; otherwise both are off.
                    Model.IsMainMenuSwipeEnabled = modalAttribute == null;
                    Model.IsMainMenuEnabled = modalAttribute == null || modalAttribute.DisableSwipeOnly;

                    var initTime = 0;
                    Tuple<int, int> analyticsTimes = new Tuple<int, int>(0, 0);

                    // New pages receive the navigation context through InitializeAsync, while a
                    // page being returned to receives the back result through ReactivateAsync.
                    if (mode != NavigationMode.Backward)
                    {
                        // The type test skips initialisation when the top model is not a
                        // ContentViewModel of this TContext, for example after an AutoReplace that
                        // reused an existing view.
                        if (_modelStack.Peek() is ContentViewModel<TContext> topModel)
                        {
                            topModel.LayoutChangedInternal();
                            analyticsTimes = Analytics.LogContext(topModel, context, mode.ToString());
                            var initializeStart = DateTime.Now;

                            await topModel.InitializeAsyncInternal(context);
                            initTime = Analytics.GetElapsedMilliseconds(initializeStart);
                        }
                    }
                    else
                    {
                        var topModel = _modelStack.Peek();

                        topModel.LayoutChangedInternal();
                        analyticsTimes = Analytics.LogContext(topModel, result, mode.ToString());
                        var reactivateStart = DateTime.Now;
                        await topModel.ReactivateAsyncInternal(result);
                        initTime = Analytics.GetElapsedMilliseconds(reactivateStart);
                    }

                    // If the task is cancelled don't update the ViewModelDescriptor.View
                    if (!tcs.Task.IsCompleted)
                    {
                        // Bails out when a newer request has already completed this task, so a
                        // superseded navigation never binds or presents its view over the newer
                        // one.
                        var bindingStart = DateTime.Now;
                        // Binding happens only after initialisation, so the view first sees a
                        // model whose data is already loaded.
                        await ThreadHelper.BeginInvokeOnMainThread(() => view.BindingContext = _modelStack.Peek());
                        var viewBindingTime = Analytics.GetElapsedMilliseconds(bindingStart);

                        var presentStart = DateTime.Now;
                        await ApplyView(
                            _modelStack.Peek(),
                            view,
                            navigationAnimationStyle == NavigationAnimationStyle.Backward,
                            landscapeNavigateBackFromTopMostDetail,
                            landscapeNavigateBackFromMaster);
                        var viewDsiplayingTime = Analytics.GetElapsedMilliseconds(presentStart);


                        // Cleared before the presented callbacks, so handlers gated on
                        // IsNavigating react while those callbacks run.
                        Model.IsNavigating = false;

                        var presentedStart = DateTime.Now;
                        // Presented callbacks run after the layout shows the view:
                        // InitializeAsyncPagePresented and OnPagePresented for new pages,
                        // ReactivateAsyncPagePresented with the result when going back.
                        var modelPresented = GetModelFromView(view);
                        if (mode != NavigationMode.Backward)
                        {
                            await modelPresented.InitializeAsyncPagePresentedInternal();
                            if (view is IViewPagePresentedHandler pagePresentedCallback)
                            {
                                await pagePresentedCallback.OnPagePresented();
                            }
                        }
                        else
                        {
                            await modelPresented.ReactivateAsyncPagePresentedInternal(result);
                        }

                        // Set only after presentation completes, so Navigated is not raised for
                        // refused, superseded or failed navigations.
                        navigationHappenedSuccessfully = true;

                        var initPresentedOnPresentedTime = Analytics.GetElapsedMilliseconds(presentedStart);
                        var totalTime = Analytics.GetElapsedMilliseconds(totalStart);
                        // The master type is reported only in landscape, where a master pane is
                        // shown next to the detail.
                        var currentMasterViewModelType = !Model.IsPortrait ? Model.CurrentMasterModel.GetType() : null;
                        Analytics.SendMetrics(viewModelType, currentMasterViewModelType, mode.ToString(), totalTime, viewDsiplayingTime, initTime + initPresentedOnPresentedTime, viewCreationTime, viewBindingTime, analyticsTimes.Item1, analyticsTimes.Item2);
                    }
                }
                finally
                {
                    // A request already completed by a newer call or by the refusal above keeps
                    // its earlier result, because TrySetResult ignores later attempts.
                    tcs.TrySetResult(true);
                    _mutex.Release();

                    Model.IsNavigating = false;

                    if (navigationHappenedSuccessfully)
                    {
                        Navigated?.Invoke(this, EventArgs.Empty);
                    }
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Removes withCleanupTo and every model above it; for Backward and InPlace the current top
        /// page is set aside first and put back afterwards.
        /// </summary>
        private void RangeRemoveToSpecified(NavigationMode mode, ContentViewModel withCleanupTo)
        {
            // Get position of the View to start cleanup
            var indexOfViewToCleanupStart = _modelStack.IndexOf(withCleanupTo);

            // If we don't find it, there is nothing to do
            if (indexOfViewToCleanupStart < 0)
            {
                return;
            }

            // NavigationStack enumerates top-first, so Last is the bottom page, which a backward
            // cleanup may not remove.
            if (mode == NavigationMode.Backward && withCleanupTo == NavigationStack.Last())
            {
                throw new InvalidOperationException("Cannot remove last model in case of NavigateBackAsync.");
            }

            // When the cleanup target is already the top page, the pop done by Backward or InPlace
            // itself removes it, so nothing more is needed.
            if (mode == NavigationMode.Backward || mode == NavigationMode.InPlace)
            {
                if (withCleanupTo == _modelStack.Peek())
                    return;
            }

            // If the mode is set to backward we remove first the view BEING SHOWED AT THE MOMENT
            View backView = null;
            ContentViewModel backModel = null;
            if (mode == NavigationMode.Backward || mode == NavigationMode.InPlace)
            {
                // Example with the top listed first: [X, W, V, U], going back with cleanup to W. X
                // is set aside, the index drops from 1 to 0, and W is popped. X is pushed back as
                // [X, V, U], and the backward step then pops X to show V.
                backView = _viewStack.Pop();
                backModel = _modelStack.Pop();
                indexOfViewToCleanupStart--;
            }

            // Go trough all the page from here to remove
            for (var i = indexOfViewToCleanupStart; i >= 0; i--)
            {
                // Pops index+1 entries in total. Going forward on [X, W, V, U] with cleanup to W
                // pops X and W, and the new page goes on top of V.
                _viewStack.Pop();
                _modelStack.Pop().Dispose();
            }

            // If the we removed a view before
            if (backModel != null)
            {
                // Put the current page back to the top of the stack
                _viewStack.Push(backView);
                // The set-aside model is not disposed; it returns to the top so the following
                // Backward or InPlace step can pop it.
                _modelStack.Push(backModel);
            }
        }

        /// <summary>
        /// Returns the top-first position of the first model whose type equals viewModelType and
        /// whose context the new context accepts as interchangeable. A context that is not an
        /// IComparableContext matches on type alone; -1 means no match.
        /// </summary>
        private int ViewModelTypeReplaceableInDepth<TContext>(Type viewModelType, TContext context)
            where TContext : class
        {
            var index = 0;

            // Determine if the new context is interchangeable with another ViewModel on the stack.
            var cc = context as IComparableContext;

            foreach (var viewModel in _modelStack)
            {
                if (viewModel.GetType() == viewModelType)
                {
                    // The cast assumes a model of viewModelType derives from ContentViewModel of
                    // TContext, which the generic constraints on the public navigation methods
                    // provide.
                    if (cc == null || cc.IsInterchangeableWith(((ContentViewModel<TContext>)viewModel).Context))
                    {
                        return index;
                    }
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Splits the shown content into a master and an optional detail, updates the layout
        /// model's current models, lets them process pending database changes, then swaps the views
        /// on the main thread.
        /// </summary>
        private async Task ApplyView(
            ContentViewModel viewModel,
            View view,
            bool isBackStyleNavigation,
            bool landscapeNavigateBackFromTopMostDetail,
            bool landscapeNavigateBackFromMaster)
        {
            var masterView = GetMasterView(viewModel);
            var detailView = view;

            // Without a usable master, or when only the topmost detail is closing in landscape,
            // the view is shown alone as master.
            if (masterView == null || landscapeNavigateBackFromTopMostDetail)
            {
                masterView = detailView;
                detailView = null;
            }

            EnsureHasViewModel(masterView);
            EnsureHasViewModel(detailView);

            // CurrentModel falls back to the master model when there is no detail, so
            // ActiveViewModelsProcessDataBaseChanges always has a model to process.
            Model.CurrentMasterModel = GetModelFromView(masterView);
            Model.CurrentModel = detailView != null
                ? GetModelFromView(detailView)
                : Model.CurrentMasterModel;

            Model.CurrentModel?.LayoutChangedInternal();
            Model.CurrentMasterModel?.LayoutChangedInternal();

            // Runs before the views are swapped, so the new page's data reflects database changes
            // made during the navigation.
            await ActiveViewModelsProcessDataBaseChanges();

            // The views are set first, then each view that supports it is invalidated with the
            // same back-style flag the animation used.
            await ThreadHelper.BeginInvokeOnMainThread(async () =>
            {
                await Layout.SetViews(masterView, detailView, isBackStyleNavigation);

                if (masterView is IInvalidatableView maseterViewToInvalidate)
                {
                    await maseterViewToInvalidate.Invalidate(isBackStyleNavigation);
                }

                if (detailView != null)
                {
                    if (detailView is IInvalidatableView detailViewToInvalidate)
                    { 
                        await detailViewToInvalidate.Invalidate(isBackStyleNavigation);
                    }
                }
            });
        }

        /// <summary>
        /// Rebinds a view whose BindingContext has drifted from its model; the main-thread update
        /// is started but not awaited.
        /// </summary>
        private void EnsureHasViewModel(View view)
        {
            if (view == null)
                return;

            // Usually happen on masterview for landscape tablet, when either a page change
            // its's model with its first VM (ReactivateAsync of the first VM)
            // or when the first is removed with navigateBackAsync
            var vm = GetModelFromView(view);
            // GetModelFromView returns the BindingContext when it is a ContentViewModel, so a
            // mismatch here appears only for a non-model context, which is then replaced by null.
            if (view.BindingContext != vm)
            {
                ThreadHelper.BeginInvokeOnMainThread(() => view.BindingContext = vm);
            }
        }

        /// <summary>
        /// Picks the topmost view whose model type carries the master attribute, is not the page
        /// itself, and does not reject it through IDynamicMasterViewModel. A null from the dynamic
        /// check counts as accepted.
        /// </summary>
        private View GetMasterView(ContentViewModel viewModel)
        {
            var masterView = _viewStack.FirstOrDefault(v =>
                GetModelFromView(v).GetType().HasMasterViewModelAttribute()
                && GetModelFromView(v) != viewModel
                && (GetModelFromView(v) as IDynamicMasterViewModel)?.IsMaster(viewModel) != false);

            if (masterView == null)
            {
                // With no marked master, the view just below the top becomes master; a single-view
                // stack has no master.
                if (_viewStack.Count() <= 1)
                    return null;

                masterView = _viewStack.ElementAt(1);
            }

            return masterView;
        }

        // Because modal guy is not derived from ContentView but just SimpleContentView. So it can only ben displayed from IPresentationHandler
        // As such it doesn't implement ApplyViewModel in ContentView, hence view.model always null...
        private ContentViewModel GetModelFromView(View view)
        {
            // A non-null BindingContext that is not a ContentViewModel yields null; only an
            // unbound view falls back to the model at the same stack position.
            if (view.BindingContext != null)
            {
                return view.BindingContext as ContentViewModel;
            }

            var index = _viewStack.IndexOf(view);
            return _modelStack.ElementAt(index);
        }

        private View GetViewFromViewModel(ContentViewModel viewModel)
        {
            var index =  _modelStack.IndexOf(viewModel);
            return _viewStack.ElementAt(index);
        }

        /// <summary>
        /// Runs after each custom command, so database changes ignored while the command ran are
        /// processed once at the end.
        /// </summary>
        public async void OnCommandExecuted()
        {
            await ActiveViewModelsProcessDataBaseChanges();
        }

        public async void OnDatabaseChanged(DatabaseChange change)
        {
            // Changes arriving during navigation or a command are skipped, because ApplyView or
            // OnCommandExecuted processes them afterwards.
            if (Model.IsNavigating || CustomCommand.IsCommandExecuting)
                return;

            await ActiveViewModelsProcessDataBaseChanges();
        }

        /// <summary>
        /// Passes database changes to the shown detail model, then to the master in landscape, then
        /// to the application when it implements IProcessDatabaseChanges.
        /// </summary>
        public async Task ActiveViewModelsProcessDataBaseChanges()
        {
            var model = Model;

            if (model != null)
            {
                var currentModel = Model.CurrentModel;
                var currentMasterModel = Model.CurrentMasterModel;
                var isPortrait = Model.IsPortrait;

                // In portrait or without a detail, CurrentModel and CurrentMasterModel are the
                // same model, which the check below processes only once.
                if (currentModel != null)
                {
                    await currentModel.ProcessDatabaseChangesInternal();
                }

                // do not process current master model twice
                if (!isPortrait && currentMasterModel != null && currentMasterModel != currentModel)
                {
                    await currentMasterModel.ProcessDatabaseChangesInternal();
                }

                // The error is logged whenever Application.Current does not implement
                // IProcessDatabaseChanges, not only when it is null.
                if (Application.Current is IProcessDatabaseChanges appMethodProcessDbChanges)
                {
                    await appMethodProcessDbChanges.ProcessDatabaseChanges();
                }
                else
                {
                    Logger.Error("ActiveViewModelsProcessDataBaseChanges Application.Current is null");
                }
            }
            else
            {
                Logger.Error("ActiveViewModelsProcessDataBaseChanges is null");
            }
        }
    }
}
