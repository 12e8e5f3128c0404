/*
 * Turns the state of up to three content view models (current, master and dialog) into layout
 * flags. It also uses the device orientation, the navigation flag and the global busy listener.
 * The flags say which pane is faded and where an activity indicator shows. Each model setter moves
 * the busy and activity change handlers from the old model to the new one, and every such change,
 * every layout-mode switch and every global busy change funnels into EvaluateFadeAndIndicators.
 * Navigation is throttled: an indicator appears only if navigating lasts a second, and the flags
 * are recomputed shortly after it ends. Opening the main menu is blocked while it is disabled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Layout
{
    public class LayoutViewModel : ViewModelBase, ILayoutViewModel
    {
        private readonly LayoutSettings _layoutSettings;

        private DeviceOrientation _orientation;

        private bool _isMainMenuVisible;

        private bool _isMainMenuEnabled = true;

        private bool _isMainMenuSwipeEnabled = true;

        private ContentViewModel _currentModel;

        private ContentViewModel _currentMasterModel;

        private ContentViewModel _currentDialogModel;

        private bool _isNavigating;

        private bool _hasActivity;

        private bool _hasMasterActivity;

        private bool _hasDetailActivity;

        private bool _isFaded;

        private bool _isMasterFaded;

        private static LayoutViewModel _instance;

        /// <summary>
        /// Source for the pending throttle delay; ThrottleHasActivity swaps in a new one atomically
        /// and cancels the old, so only the latest delay can fire.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public DeviceOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                // IsPortrait depends on orientation, so it is re-derived only when the orientation
                // really changes.
                if (SetField(ref _orientation, value))
                {
                    EvaluateIsPortrait();
                }
            }
        }

        private bool _isPortrait = true;
        public bool IsPortrait
        {
            get { return _isPortrait; }
            private set
            {
                // A change of layout mode changes which flags EvaluateFadeAndIndicators sets, so
                // they are recomputed after IsPortraitChanged listeners have run.
                if (SetField(ref _isPortrait, value))
                {
                    IsPortraitChanged?.Invoke(this, EventArgs.Empty);
                    EvaluateFadeAndIndicators();
                }
            }
        }

        public event EventHandler IsPortraitChanged;

        public bool IsMainMenuVisible
        {
            get { return _isMainMenuVisible; }
            set
            {
                // prevent opening the MainMenu in case it's disabled programmatically
                if (value == true && !_isMainMenuEnabled)
                {
                    return;
                }

                SetField(ref _isMainMenuVisible, value);
            }
        }

        public bool IsMainMenuEnabled
        {
            get { return _isMainMenuEnabled; }
            set
            {
                // close the main menu when it gets disabled
                if (SetField(ref _isMainMenuEnabled, value) && !value)
                {
                    IsMainMenuVisible = false;
                }
            }
        }

        public bool IsMainMenuSwipeEnabled
        {
            get { return _isMainMenuSwipeEnabled; }
            set { SetField(ref _isMainMenuSwipeEnabled, value); }
        }

        public ContentViewModel CurrentModel
        {
            get { return _currentModel; }
            set
            {
                // Handlers are detached before the field changes so the outgoing model no longer
                // drives the indicators; assigning the same model again leaves its subscription
                // and the flags untouched.
                if (_currentModel != null && _currentModel != value)
                {
                    _currentModel.IsBusyEffectiveChanged -= EvaluateIsBusy;
                    _currentModel.HasActivityEffectiveChanged -= EvaluateHasActivity;
                }

                if (SetField(ref _currentModel, value))
                {
                    if (value != null)
                    {
                        value.IsBusyEffectiveChanged += EvaluateIsBusy;
                        value.HasActivityEffectiveChanged += EvaluateHasActivity;
                    }

                    // The new model's present state, or the lack of a model for null, is applied
                    // at once instead of waiting for its next change event.
                    EvaluateIsBusy(value, EventArgs.Empty);
                    EvaluateHasActivity(value, EventArgs.Empty);
                }
            }
        }

        public ContentViewModel CurrentMasterModel
        {
            get { return _currentMasterModel; }
            set
            {
                // Same handler swap as CurrentModel; the master model only affects the flags in
                // the split (non-portrait) layout.
                if (_currentMasterModel != null && _currentMasterModel != value)
                {
                    _currentMasterModel.IsBusyEffectiveChanged -= EvaluateIsBusy;
                    _currentMasterModel.HasActivityEffectiveChanged -= EvaluateHasActivity;
                }

                if (SetField(ref _currentMasterModel, value))
                {
                    if (value != null)
                    {
                        value.IsBusyEffectiveChanged += EvaluateIsBusy;
                        value.HasActivityEffectiveChanged += EvaluateHasActivity;
                    }

                    EvaluateIsBusy(value, EventArgs.Empty);
                    EvaluateHasActivity(value, EventArgs.Empty);
                }
            }
        }

        public ContentViewModel CurrentDialogModel
        {
            get { return _currentDialogModel; }
            set
            {
                // Same handler swap as CurrentModel; a non-null dialog model masks the busy and
                // activity state of the current and master models.
                if (_currentDialogModel != null && _currentDialogModel != value)
                {
                    _currentDialogModel.IsBusyEffectiveChanged -= EvaluateIsBusy;
                    _currentDialogModel.HasActivityEffectiveChanged -= EvaluateHasActivity;
                }

                if (SetField(ref _currentDialogModel, value))
                {
                    if (value != null)
                    {
                        value.IsBusyEffectiveChanged += EvaluateIsBusy;
                        value.HasActivityEffectiveChanged += EvaluateHasActivity;
                    }

                    EvaluateIsBusy(value, EventArgs.Empty);
                    EvaluateHasActivity(value, EventArgs.Empty);
                }
            }
        }

        public bool IsNavigating
        {
            get { return _isNavigating; }
            set
            {
                // Only a real change restarts the throttle, so repeated assignments of the same
                // value do not postpone the indicator.
                if (SetField(ref _isNavigating, value))
                {
                    ThrottleHasActivity(value);
                }
            }
        }

        /// <summary>
        /// Debounces the activity indicator around navigation. Starting navigation sets HasActivity
        /// only after 1000 ms, so quick navigations never show it; ending navigation recomputes the
        /// flags after 100 ms. Because each call cancels the previous delay, switching on and then
        /// off within a second drops the pending HasActivity = true and only the recompute runs.
        /// </summary>
        private void ThrottleHasActivity(bool isNavigating)
        {
            // cancel previous delay task and start a new one if needed
            var newCts = new CancellationTokenSource();
            var token = newCts.Token;
            // Exchange returns the source that was current before this call; cancelling it ends
            // that delay as canceled.
            var cts = Interlocked.Exchange(ref _throttleCts, newCts);
            cts.Cancel();

            Task.Run(() => {
                // The token is taken before Task.Run, so it belongs to the source created by
                // this call.
                Task.Delay(isNavigating ? TimeSpan.FromMilliseconds(1000) : TimeSpan.FromMilliseconds(100), token)
                .ContinueWith(_ => {
                    // The continuation runs only when the delay completed without cancellation
                    // (OnlyOnRanToCompletion) and is scheduled through
                    // ThreadHelper.CurrentSynchronizationContext rather than on the thread pool.
                    if (isNavigating)
                    {
                        // EvaluateFadeAndIndicators returns early while navigating, so the flag is
                        // set directly here.
                        HasActivity = true;
                    }
                    else
                    {
                        // By now IsNavigating is false, so the full evaluation replaces the
                        // indicator state set during navigation.
                        EvaluateFadeAndIndicators();
                    }
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, ThreadHelper.CurrentSynchronizationContext);
                
            });
        }

        public bool HasActivity
        {
            get { return _hasActivity; }
            private set { SetField(ref _hasActivity, value); }
        }

        public bool HasMasterActivity
        {
            get { return _hasMasterActivity; }
            private set { SetField(ref _hasMasterActivity, value); }
        }

        public bool HasDetailActivity
        {
            get { return _hasDetailActivity; }
            private set { SetField(ref _hasDetailActivity, value); }
        }

        public bool IsFaded
        {
            get { return _isFaded; }
            private set { SetField(ref _isFaded, value); }
        }

        public bool IsMasterFaded
        {
            get { return _isMasterFaded; }
            private set { SetField(ref _isMasterFaded, value); }
        }

        public LayoutViewModel(LayoutSettings layoutSettings)
        {
            _ = _instance;
            _instance = this;
            _layoutSettings = layoutSettings;

            // Global busy changes from any source also trigger a re-evaluation.
            IsBusyListener.IsBusyChanged += () => {
                EvaluateFadeAndIndicators();
            };
        }

        public void EvaluateIsPortrait()
        {
            // Without tablet mode the single-pane layout is used in every orientation; for
            // example, Landscape with tablet mode off still gives IsPortrait true.
            IsPortrait = Orientation == DeviceOrientation.Portrait || !_layoutSettings.IsTabletModeEnabled;
        }

        public event EventHandler IsFullScreenChanged;

        public void EvaluateIsFullScreen()
        {
            // Only raises the event; subscribers work out the full-screen state themselves.
            IsFullScreenChanged?.Invoke(this, EventArgs.Empty);
        }

        private void EvaluateIsBusy(object sender, EventArgs e)
        {
            EvaluateFadeAndIndicators();
        }

        private void EvaluateHasActivity(object sender, EventArgs e)
        {
            EvaluateFadeAndIndicators();
        }

        private void EvaluateFadeAndIndicators()
        {
            // While navigating the flags are left alone; ThrottleHasActivity sets HasActivity and
            // re-runs this method once navigation ends.
            if (IsNavigating)
            {
                return;
            }

            // An open dialog takes precedence: its presence zeroes the current and master
            // contributions, so only its own state and the global busy state count.
            bool dialog = CurrentDialogModel != null;
            bool currentIsBusy = !dialog && (CurrentModel?.IsBusyEffective ?? false);
            bool dialogIsBusy = CurrentDialogModel?.IsBusyEffective ?? false;

            bool currentHasActivity = !dialog && (CurrentModel?.HasActivityEffective ?? false);
            bool dialogHasActivity = CurrentDialogModel?.HasActivityEffective ?? false;

            bool globalBusy = IsBusyListener.IsAnybodyBusy;

            // Single-pane layout: master-specific flags are cleared and everything shows on the
            // one pane.
            if (IsPortrait)
            {
                IsMasterFaded = false;
                HasMasterActivity = false;
                HasDetailActivity = false;
                IsFaded = currentIsBusy | dialogIsBusy | globalBusy;
                HasActivity = currentIsBusy | dialogIsBusy | currentHasActivity | dialogHasActivity || IsNavigating | globalBusy;
            }
            else
            {
                // In the split layout the current model may be the master itself; its state then
                // shows on the master pane and not as detail activity.
                bool masterActive = CurrentModel == CurrentMasterModel;

                bool masterIsBusy = !dialog && (CurrentMasterModel?.IsBusyEffective ?? false);
                bool masterHasActivity = !dialog && (CurrentMasterModel?.HasActivityEffective ?? false);
                IsFaded = currentIsBusy | dialogIsBusy | globalBusy;
                // The master pane fades on its own only when the whole layout does not; e.g.
                // master busy with current, dialog and global idle gives IsFaded false,
                // IsMasterFaded true and HasMasterActivity true.
                IsMasterFaded = !IsFaded && masterIsBusy;
                // In the split layout the whole-screen indicator is reserved for dialogs,
                // navigation and global busy; both pane indicators below are suppressed whenever
                // it is on.
                HasActivity = dialogIsBusy | dialogHasActivity || IsNavigating | globalBusy;
                HasMasterActivity = (IsMasterFaded || masterHasActivity) && !HasActivity;
                // Example: no dialog, current differs from master and only has activity:
                // HasActivity false, HasDetailActivity true, and neither pane is faded.
                HasDetailActivity = (!masterActive && (currentIsBusy || currentHasActivity)) && !HasActivity;
            }
        }
    }
}
