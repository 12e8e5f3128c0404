/*
 * Base classes for page view models, including a generic subclass that receives a navigation
 * context. Navigation, dialog and messenger services are static and must be set by
 * StaticInitialize before any instance is built, because the constructor subscribes through the
 * messenger. Busy and activity flags bubble upward: setting IsBusy or HasActivity recomputes the
 * effective value, and its change event makes each parent recompute its own. Database change
 * processing starts from a timestamp set after initialization, hands matching changes to the
 * subclass, then recurses into the active child. Initialization, reactivation and page-presented
 * hooks route exceptions to HandleExceptionAsync instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Validation;
using Newtonsoft.Json;

namespace NorbeVio.Core.ViewModels
{
    /// <summary>
    /// Adds a typed context and two kinds of children: explicit ones, started through
    /// InitializeChildAsync, which get this object as Parent and are disposed with it; and implicit
    /// ones, which only feed the busy and activity totals.
    /// </summary>
    public abstract class ContentViewModel<TContext> : ContentViewModel
        where TContext : class
    {
        /// <summary>
        /// Stays null until the first InitializeChildAsync call, so the evaluation and Dispose code
        /// test for null.
        /// </summary>
        private List<ContentViewModel> _children = null;
        /// <summary>
        /// Implicit children get no Parent and are not disposed by this class.
        /// </summary>
        private HashSet<ContentViewModel> _implicitChildren = new HashSet<ContentViewModel>();

        protected internal TContext Context { get; set; }
        /// <summary>
        /// Subclasses set this to true before initialization to accept a null context.
        /// </summary>
        protected bool AllowNullContext { get; set; } = false;

        internal async Task InitializeAsyncInternal(TContext navigationContext)
        {
            // A null context is rejected unless AllowNullContext is true or TContext is
            // NullContext. For example, ContentViewModel<NullContext> may be initialized with
            // null.
            if (navigationContext == null && !AllowNullContext && typeof(TContext) != typeof(NullContext))
            {
                throw new ArgumentNullException(nameof(navigationContext));
            }

            // Assigned before OnInitializeAsync runs so that the override can read Context.
            Context = navigationContext;
            await InitializeAsyncInternal();
        }

        protected async Task InitializeChildAsync<TChildViewModel, TChildContext>(TChildViewModel viewModel, TChildContext context)
            where TChildViewModel : ContentViewModel<TChildContext>
            where TChildContext : class
        {
            if (_children == null)
            {
                _children = new List<ContentViewModel>();
            }

            // The Contains check wires a child only once, even when it is passed again.
            if (!_children.Contains(viewModel))
            {
                _children.Add(viewModel);
                viewModel.Parent = this;
                viewModel.IsBusyEffectiveChanged += ChildIsBusyEffectiveChanged;
                viewModel.HasActivityEffectiveChanged += ChildHasActivityEffectiveChanged;
            }

            // Runs on every call, including for a child that is already registered. The child's
            // own HandleExceptionAsync catches its initialization errors, so nothing is thrown
            // here.
            await viewModel.InitializeAsyncInternal(context);
        }

        protected void RegisterImplicitChild(ContentViewModel implicitChild)
        {
            _implicitChildren.Add(implicitChild);
            implicitChild.IsBusyEffectiveChanged += (sender, args) => OnEvaluateIsBusyEffective();
            implicitChild.HasActivityEffectiveChanged += (sender, args) => OnEvaluateHasActivityEffective();
        }

        protected override void OnEvaluateIsBusyEffective()
        {
            // True if this object or any explicit or implicit child is effectively busy. For
            // example, an idle parent with one busy child gives true; when the child clears, its
            // change event runs this again and the result is false.
            IsBusyEffective = IsBusy || (_children != null && _children.Any(m => m.IsBusyEffective))
                || (_implicitChildren != null && _implicitChildren.Any(x => x.IsBusyEffective));
        }

        protected override void OnEvaluateHasActivityEffective()
        {
            HasActivityEffective = HasActivity || (_children != null && _children.Any(m => m.HasActivityEffective))
               || (_implicitChildren != null && _implicitChildren.Any(x => x.HasActivityEffective));
        }

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first: it unsubscribes messages and disposes tracked tables.
            // Children are then disposed whatever the disposing flag is, and the list is nulled so
            // a second call skips them.
            base.Dispose(disposing);

            if (_children != null)
            {
                foreach (var child in _children)
                {
                    child.Dispose();
                }
                _children = null;
            }
        }

        private void ChildIsBusyEffectiveChanged(object sender, EventArgs args)
        {
            OnEvaluateIsBusyEffective();
        }

        private void ChildHasActivityEffectiveChanged(object sender, EventArgs args)
        {
            OnEvaluateHasActivityEffective();
        }
    }

    public abstract class ContentViewModel : ViewModelBase, IValidity, IDisposable
    {
        #region Private Fields

        [JsonIgnore]
        private static INavigationService _navigation;
        private NavigationServiceWrapper _navigationWrapper;
        [JsonIgnore]
        private static IDialogService _dialog;
        [JsonIgnore]
        private static IMessenger _messenger;
        /// <summary>
        /// Filled by SubscribeTableChanges; ProcessDatabaseChangesInternal only looks up changes
        /// when this list is not empty.
        /// </summary>
        private readonly List<TableChangeCollector> _trackedTables = new List<TableChangeCollector>();
        private bool _isValid = true;
        private bool _isBusy;
        private bool _isBusyEffective;
        private bool _hasActivity;
        private bool _hasActivityEffective;
        private bool _requestFullScreen;
        private string _title = string.Empty;

        /// <summary>
        /// Starts signaled so the first ProcessDatabaseChangesInternal call can enter. It is used
        /// only with WaitOne(0), as a non-blocking guard against overlapping runs on this instance.
        /// </summary>
        private AutoResetEvent _processDatabaseChangesInternalEvent = new AutoResetEvent(true);

        #endregion

        #region Abstract Methods

        protected abstract Task OnInitializeAsync();

        #endregion

        /// <summary>
        /// Must run before any view model is built; each null argument throws
        /// ArgumentNullException.
        /// </summary>
        internal static void StaticInitialize(INavigationService navigation, IDialogService dialog, IMessenger messenger)
        {
            _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            _dialog = dialog ?? throw new ArgumentNullException(nameof(dialog));
            _messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        }

        protected ContentViewModel()
        {
            // The handler only responds while this object is the current master or the current
            // model.
            Messenger.Subscribe<OrientationChangedMessage>(this, (sender, message) =>
            {
                if (Navigation.Model.CurrentMasterModel == this || Navigation.Model.CurrentModel == this)
                {
                    LayoutChangedInternal();
                }
            });

            // The NFC subscription exists only for view models that accept ScanResult. The `as`
            // cast yields null for any other payload, and ReactivateAsyncInternal then falls back
            // to the IReactivatable path.
            if (this is IAcceptsResult<ScanResult>)
            {
                Messenger.Subscribe<NfcTagScannedMessage>(this, async (sender, message) =>
                {
                    if (Navigation.Model.CurrentModel == this)
                    {
                        await ReactivateAsyncInternal(message.ScanResult as ScanResult);
                    }
                });
            }
        }

        public ContentViewModel Parent
        {
            get;
            // Set by InitializeChildAsync on the parent; it stays null for top-level view models.
            protected set;
        }

        /// <summary>
        /// If in an external master-detail layout, it is possible that nested master-detail layout has just 2 levels. <br />
        /// This property allows obtain root view model, that might have master or detail direct relation to this content view model.
        /// </summary>
        public ContentViewModel RootParent
        {
            // The loop stops at the ancestor whose Parent is null, so the result is the topmost
            // ancestor, or null when there is no Parent. For example, with C→B→A, both C and B
            // return A.
            get
            {
                var parent = Parent;
                while (parent != null && parent.Parent != null)
                {
                    parent = parent.Parent;
                }
                return parent?.Parent ?? parent;
            }
        }

        public INavigationService Navigation
        {
            get
            {
                // Created once per instance. The callback returning this lets the wrapper know
                // which view model is calling.
                return _navigationWrapper ?? (_navigationWrapper = new NavigationServiceWrapper(_navigation, () => this));
            }
        }

        public IDialogService Dialog
        {
            get
            {
                return _dialog;
            }
        }

        protected IMessenger Messenger
        {
            get
            {
                return _messenger;
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            protected set
            {
                // IsValidChanged fires only when SetField returns true.
                if (SetField(ref _isValid, value))
                {
                    IsValidChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsValidChanged;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (SetField(ref _isBusy, value))
                {
                    // In the generic subclass this also takes children into account.
                    OnEvaluateIsBusyEffective();
                }
            }
        }

        public bool IsBusyEffective
        {
            get
            {
                return _isBusyEffective;
            }
            protected set
            {
                if (SetField(ref _isBusyEffective, value))
                {
                    // Parents subscribe to this event, so one change can ripple up the whole chain
                    // of parents.
                    IsBusyEffectiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler IsBusyEffectiveChanged;

        protected virtual void OnEvaluateIsBusyEffective()
        {
            // Without children, the effective value simply mirrors IsBusy.
            IsBusyEffective = IsBusy;
        }

        public bool HasActivity
        {
            get
            {
                return _hasActivity;
            }
            set
            {
                if (SetField(ref _hasActivity, value))
                {
                    OnEvaluateHasActivityEffective();
                }
            }
        }

        public bool HasActivityEffective
        {
            get
            {
                return _hasActivityEffective;
            }
            protected set
            {
                if (SetField(ref _hasActivityEffective, value))
                {
                    HasActivityEffectiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler HasActivityEffectiveChanged;

        protected virtual void OnEvaluateHasActivityEffective()
        {
            HasActivityEffective = HasActivity;
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetField(ref _title, value);
            }
        }

        private ContentViewRole ViewRole
        {
            get
            {
                // Portrait gives Standalone. In landscape the role is Master for
                // CurrentMasterModel and Detail for every other view model.
                if (Navigation.Model.IsPortrait)
                {
                    return ContentViewRole.Standalone;
                }
                else
                {
                    if (Navigation.Model.CurrentMasterModel != this)
                    {
                        return ContentViewRole.Detail;
                    }
                    else
                    {
                        return ContentViewRole.Master;
                    }
                }
            }
        }

        protected bool IsLandscape
        {
            get
            {
                // A missing navigation model counts as portrait, so this returns false.
                return !(Navigation?.Model?.IsPortrait ?? true);
            }
        }

        protected bool IsMasterOrStandAlone
        {
            get
            {
                // True in portrait and for the master in landscape.
                return ViewRole != ContentViewRole.Detail;
            }
        }

        protected bool IsMasterAndLandscape
        {
            get
            {
                return ViewRole == ContentViewRole.Master;
            }
        }

        public bool RequestFullScreen
        {
            get
            {
                return _requestFullScreen;
            }
            protected set
            {
                if (SetField(ref _requestFullScreen, value))
                {
                    // The full-screen state is not recomputed while navigation is in progress.
                    if (Navigation?.Model?.IsNavigating != true)
                    {
                        Navigation.Model.EvaluateIsFullScreen();
                    }
                }
            }
        }

        internal async Task InitializeAsyncInternal()
        {
            try
            {
                await OnInitializeAsync();
                // Set only after OnInitializeAsync succeeds. If it throws, the time stays at
                // DateTime.MinValue and this object's own tracked tables are never checked, though
                // its active child still is.
                LastProcessedDatabaseChangeTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }

        internal async Task ReactivateAsyncInternal<TResult>(TResult result) where TResult : class
        {
            try
            {
                // A non-null result goes to the typed ReactivateAsync when the type matches.
                // Otherwise the parameterless IReactivatable.ReactivateAsync is used, and if
                // neither interface applies nothing runs.
                if (result != null && this is IAcceptsResult<TResult> acceptsResultViewModel)
                {
                    await acceptsResultViewModel.ReactivateAsync(result);
                }
                else if (this is IReactivatable reactivatableViewModel)
                {
                    await reactivatableViewModel.ReactivateAsync();
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }

        internal async Task InitializeAsyncPagePresentedInternal()
        {
            try
            {
                await OnInitializeAsyncPagePresented();
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }

        internal async Task ReactivateAsyncPagePresentedInternal(object result)
        {
            try
            {
                await OnReactivateAsyncPagePresented(result);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }

        protected DateTime LastProcessedDatabaseChangeTime
        {
            get;
            private set;
        }

        internal async Task ProcessDatabaseChangesInternal()
        {
            // Non-blocking check: if a run is already in progress on this instance, the call
            // returns at once and is dropped, not queued.
            if (!_processDatabaseChangesInternalEvent.WaitOne(0))
            {
                return;
            }

            try
            {
                // Skipped until initialization has succeeded and at least one table is tracked.
                if (LastProcessedDatabaseChangeTime > DateTime.MinValue
                    && _trackedTables.Count > 0)
                {
                    var changes = DatabaseChangesListener.GetChanges(LastProcessedDatabaseChangeTime);
                    // Continues only if some change names a tracked table, compared
                    // case-insensitively; for example, tracked "Orders" matches a change on
                    // "orders".
                    if(changes.Count > 0
                        && _trackedTables.Any(x => changes.Any(c => string.Equals(x.TableName, c.Table, StringComparison.OrdinalIgnoreCase))))
                    {
                        // Moves to the newest TimeStamp among all returned changes, including
                        // untracked tables, before the subclass sees them. If no tracked table
                        // matched, the time does not move.
                        LastProcessedDatabaseChangeTime = changes.Select(x => x.TimeStamp).Max();
                        // The subclass receives the full list, not only the changes for tracked
                        // tables.
                        await ProcessDatabaseChanges(changes);
                    }                    
                }

                // The active child is processed even when this object skipped its own check.
                var activeChild = GetActiveChildViewModel();
                if (activeChild != null)
                {
                    await activeChild.ProcessDatabaseChangesInternal();
                }
            }
            finally
            {
                // Re-signals in finally so that later calls can enter even if
                // ProcessDatabaseChanges threw; that exception still propagates to the caller.
                _processDatabaseChangesInternalEvent.Set();
            }
        }

        protected virtual Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Override to forward database change processing to the child currently shown.
        /// </summary>
        protected virtual ContentViewModel GetActiveChildViewModel()
        {
            return null;
        }

        /// <summary>
        /// The default only logs the exception; it never rethrows.
        /// </summary>
        protected virtual async Task HandleExceptionAsync(Exception exception)
        {
            Logger.Error(exception);
        }

        protected virtual Task OnInitializeAsyncPagePresented()
        {
            return Task.FromResult(false);
        }

        protected virtual Task OnReactivateAsyncPagePresented(object result)
        {
            return Task.FromResult(false);
        }

        internal void LayoutChangedInternal()
        {
            // The role is computed at call time from the current orientation and master model.
            OnLayoutChanged(ViewRole);
        }

        protected virtual void OnLayoutChanged(ContentViewRole viewRole)
        {
        }

        protected TableChangeCollector SubscribeTableChanges(string tableName)
        {
            // The collector is disposed with this view model.
            var instance = new TableChangeCollector(tableName);
            _trackedTables.Add(instance);
            return instance;
        }

        public virtual Task<bool> ProcessUrl(UrlParseResult result)
        {
            return Task.FromResult(false);
        }

        #region Dispose Methods

        protected virtual void OnUnsubscribe()
        {
            // Undoes the constructor's subscriptions using the same interface check. Overrides
            // should call base.
            Messenger.Unsubscribe<OrientationChangedMessage>(this);

            if (this is IAcceptsResult<ScanResult>)
            {
                Messenger.Unsubscribe<NfcTagScannedMessage>(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Any exception from unsubscribing or disposing tables is logged and swallowed.
            try
            {
                if (disposing)
                {
                    OnUnsubscribe();

                    foreach (var trackedTable in _trackedTables)
                    {
                        trackedTable.Dispose();
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
