/*
 * Arranges a master view and a detail view in a two-column grid hosted by NavigatedPage instances,
 * which sit on the navigation stack of a MainPage's detail. Initialize must run before anything
 * else, because it creates the main page and placeholder and captures the navigation object.
 * SetViews then picks or reuses a page and places the views: one view spanning both columns in
 * portrait or when full screen is requested, otherwise master in column 0 and detail in column 1.
 * It then pushes or pops the page and prunes unused views and pages. Portrait and full-screen
 * changes on the navigation model re-run the placement on the main thread through
 * ApplyOrientationChange, using the shared fields _page, _masterView, _detailView, _isMasterOnly
 * and _isPortraitState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XF = Xamarin.Forms;
using NorbeVio.Attributes;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.ViewModels;
using NorbeVio.Controls.Form;
using NorbeVio.Shared;

namespace NorbeVio.Layout
{
    public class LayoutAdapter : ILayoutAdapter
    {
        private readonly INavigationService _navigationService;
        private readonly IMessenger _messenger;

        public LayoutAdapter(IMessenger messenger, INavigationService navigationService)
        {
            _messenger = messenger;
            _navigationService = navigationService;

            // A portrait change passes false and a full-screen change passes true, so toggling
            // full screen while already in landscape still forces a relayout even though the
            // orientation did not change.
            _navigationService.Model.IsPortraitChanged += async (sender, args) => await InvalidateOnPortraitChanged(false);
            _navigationService.Model.IsFullScreenChanged += async (s, args) => await InvalidateOnPortraitChanged(true);
        }

        /// <summary>
        /// Stays true until SetViews receives a non-null detail view; it chooses which of the two
        /// views is shown when only one column is used.
        /// </summary>
        private bool _isMasterOnly = true;

        /// <summary>
        /// Pending database changes of the active view models are processed first, then the grid is
        /// rearranged on the main thread because it touches UI elements.
        /// </summary>
        private async Task InvalidateOnPortraitChanged(bool viewRequestedFullScreenChanged)
        {
            await _navigationService.ActiveViewModelsProcessDataBaseChanges();
            await ThreadHelper.BeginInvokeOnMainThreadAsync(() => ApplyOrientationChange(viewRequestedFullScreenChanged));
        }

        /// <summary>
        /// Animation is used only in portrait on platforms other than UWP, the same condition as
        /// NeedAnimation.
        /// </summary>
        public bool IsAnimationSupported => !IsSinglePage;

        private NavigatedPage _page;
        private INavigation _navigation;
        private View _masterView;
        private View _detailView;
        /// <summary>
        /// Remembers the orientation seen at the last apply, so a repeated event with no real
        /// change can be told apart from an actual rotation.
        /// </summary>
        private bool _isPortraitState;

        public XF.Page Initialize()
        {
            var masterDetailPage = new MainPage(_messenger);
            // Takes the detail slot whenever SetViews gets no detail view, so _detailView is never
            // null after the first SetViews call.
            _placeholderView = new PlaceholderView();
            _navigation = masterDetailPage.Detail.Navigation;
            _isPortraitState = IsPortrait;
            return masterDetailPage;
        }

        private Grid Layout => _page.DetailLayout;
        private bool IsPortrait => _navigationService.Model.IsPortrait;
        /// <summary>
        /// True in landscape on every platform and in any orientation on UWP; in this mode
        /// PrepareLayout reuses the last NavigatedPage instead of a page per view.
        /// </summary>
        private bool IsSinglePage => !IsPortrait || Device.RuntimePlatform == Device.UWP;
        private View _placeholderView;

        /// <summary>
        /// A null detailView means master-only mode, with the placeholder stored as detail. Calling
        /// twice with the same pair returns early and changes nothing.
        /// </summary>
        public async Task SetViews(View masterView, View detailView, bool isReverse)
        {
            _isMasterOnly = detailView == null;

            var previousMasterView = _masterView;
            var previousDetailView = _detailView;

            _masterView = masterView;
            _detailView = detailView ?? _placeholderView;

            if (_masterView == previousMasterView && _detailView == previousDetailView)
            {
                return;
            }

            // In master-only mode the master is the view shown alone; otherwise the detail view is
            // the one that gets its own page in portrait.
            var viewToAdd = _isMasterOnly ? _masterView : _detailView;

            _page = PrepareLayout(viewToAdd);

            // Batching groups the child changes into one layout pass; open popups are closed
            // before the views are swapped.
            Layout.BatchBegin();
            await _page.CloseAllPopups();

            // A view model can request full screen, which forces the single-view layout even in
            // landscape.
            var viewRequestedFullScreen =
                (viewToAdd.BindingContext as ContentViewModel)?.RequestFullScreen ?? false;

            // Portrait shows one view over the whole grid; landscape shows master and detail side
            // by side.
            if (IsPortrait || viewRequestedFullScreen)
            {
                AddAsSingle(_page, viewToAdd);
                viewToAdd.IsVisible = true;
            }
            else
            {
                AddAsMaster(_page, _masterView);
                AddAsDetail(_page, _detailView);

                _masterView.IsVisible = _detailView.IsVisible = true;
            }

            Layout.BatchCommit();

            // Navigation and pruning run only after the grid is committed, so the page is pushed
            // or popped with its final content.
            await AnimateAndCleanup(isReverse, _page);
        }

        private static bool IsIphoneX()
        {
            return DependencyService.Get<IVersionProvider>().IsIphoneX();
        }

        /// <summary>
        /// Runs only on iOS devices reported as iPhone X. A BackgroundColorForIPhoneX attribute on
        /// the view type, inherited ones included, names a resource key whose Color is applied.
        /// Otherwise the page takes the background of the first NavigationBar or ButtonToolbar
        /// found in the view's layout, falling back to white.
        /// </summary>
        public static void SetBackgroundColorForIPhoneX(NavigatedPage page, XF.View view)
        {
            if (Device.RuntimePlatform != Device.iOS || !IsIphoneX())
            {
                return;
            }

            var backgroundViewAttribute = view.GetType().GetAttribute<BackgroundColorForIPhoneXAttribute>(true);
            if (backgroundViewAttribute != null)
            {
                // The resource must exist and hold a Color for this cast to succeed.
                page.BackgroundColor = (Color) Application.Current.Resources[backgroundViewAttribute.BackgroundColor];
                return;
            }

            var viewForAnalize = view;
            // Only one level of wrapping is unwrapped: a ContentView's content or an
            // AbsoluteLayout's first child.
            if (viewForAnalize is ContentView view1) viewForAnalize = view1.Content;
            else if (viewForAnalize is AbsoluteLayout layout) viewForAnalize = layout.Children.FirstOrDefault();

            // White is used when the analysed view is not a Layout<View> or contains no bar.
            Color backgroundColor = Color.White;
            if (viewForAnalize is Layout<View> layout1)
            {
                if (layout1.Children != null)
                {
                    var navBarOrButtonTollbar =
                        layout1.Children.FirstOrDefault(child =>
                            child is NavigationBar || child is ButtonToolbar);
                    if (navBarOrButtonTollbar != null)
                    {
                        backgroundColor = navBarOrButtonTollbar.BackgroundColor;
                    }
                    else
                    {
                        // Runs only when no bar is a direct child; the first LazyLoadContentView
                        // whose content is a bar wins.
                        foreach (var child in layout1.Children)
                        {
                            if (child is LazyLoadContentView lazyLoadContentView)
                            {
                                var content = lazyLoadContentView.Content;
                                if (content is NavigationBar || content is ButtonToolbar)
                                {
                                    backgroundColor = content.BackgroundColor;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            page.BackgroundColor = backgroundColor;
        }

        /// <summary>
        /// Places the view in column 0. If it is already the topmost master view, it is only
        /// raised. Otherwise the previous topmost master and detail views are narrowed to one
        /// column, unless autoSetColumnSpan is false, which AddAsSingle uses because it sets the
        /// span itself.
        /// </summary>
        private void AddAsMaster(NavigatedPage page, View view, bool autoSetColumnSpan = true)
        {
            SetBackgroundColorForIPhoneX(page, view);

            var oldViewInDetails = GetDetailViews(page).LastOrDefault();
            var oldViewInMaster = GetMasterViews(page).LastOrDefault();
            if (view != oldViewInMaster)
            {
                if (autoSetColumnSpan && oldViewInDetails != null)
                {
                    Grid.SetColumnSpan(oldViewInDetails, 1);
                }

                if (autoSetColumnSpan && oldViewInMaster != null)
                {
                    Grid.SetColumnSpan(oldViewInMaster, 1);
                }

                if (page.DetailLayout.Children.Contains(view))
                {
                    // Raising moves the child to the end of Children, so it is drawn on top and
                    // becomes the last entry returned by GetMasterViews.
                    page.DetailLayout.RaiseChild(view);
                }

                page.DetailLayout.Children.Add(view, 0, 0);
            }
            else
            {
                if (page.DetailLayout.Children.Contains(view))
                {
                    page.DetailLayout.RaiseChild(view);
                }
            }

            if (autoSetColumnSpan)
            {
                Grid.SetColumnSpan(view, 1);
            }
        }

        /// <summary>
        /// Mirrors AddAsMaster for column 1: previous topmost views are narrowed to one column in
        /// split-screen mode, then the view is raised or added at column 1, row 0.
        /// </summary>
        private void AddAsDetail(NavigatedPage page, View view, bool splitScreenMode = true)
        {
            var oldViewInDetails = GetDetailViews(page).LastOrDefault();
            var oldViewInMaster = GetMasterViews(page).LastOrDefault();
            if (view != oldViewInDetails)
            {
                if (splitScreenMode && oldViewInMaster != null)
                {
                    Grid.SetColumnSpan(oldViewInMaster, 1);
                }

                if (splitScreenMode && oldViewInDetails != null)
                {
                    Grid.SetColumnSpan(oldViewInDetails, 1);
                }

                if (page.DetailLayout.Children.Contains(view))
                {
                    page.DetailLayout.RaiseChild(view);
                }

                page.DetailLayout.Children.Add(view, 1, 0);
            }
            else
            {
                if (page.DetailLayout.Children.Contains(view))
                {
                    page.DetailLayout.RaiseChild(view);
                }
            }

            if (splitScreenMode)
            {
                Grid.SetColumnSpan(view, 1);
            }
        }

        /// <summary>
        /// Column 0 with a span of 2 makes the view cover the whole grid, overlaying both columns.
        /// </summary>
        private void AddAsSingle(NavigatedPage page, View view)
        {
            AddAsMaster(page, view, false);
            Grid.SetColumnSpan(view, 2);
        }

        /// <summary>
        /// Order follows Children order, so LastOrDefault is the topmost view in that column.
        /// </summary>
        private List<View> GetMasterViews(NavigatedPage page)
        {
            return page.DetailLayout.Children.Where(x => Grid.GetColumn(x) == 0).ToList();
        }

        private List<View> GetDetailViews(NavigatedPage page)
        {
            return page.DetailLayout.Children.Where(x => Grid.GetColumn(x) == 1).ToList();
        }

        /// <summary>
        /// A relayout happens only on a real orientation change, or in landscape when full screen
        /// was toggled. For example, portrait to landscape (_isPortraitState true, IsPortrait
        /// false) relayouts, while a repeated landscape event passing false is skipped. The state
        /// is recorded before the early return. Nothing happens before the first SetViews, while
        /// _detailView is still null.
        /// </summary>
        private void ApplyOrientationChange(bool viewRequestedFullScreenChanged)
        {
            var orientationCriteria = _isPortraitState != IsPortrait ||
                                      ((!IsPortrait) && viewRequestedFullScreenChanged);

            _isPortraitState = IsPortrait;
            if (_detailView == null || !orientationCriteria)
            {
                return;
            }

            Layout.BatchBegin();

            var viewToAdd = _isMasterOnly ? _masterView : _detailView;
            var viewToHide = _isMasterOnly ? _detailView : _masterView;

            var viewRequestedFullScreen =
                (viewToAdd.BindingContext as ContentViewModel)?.RequestFullScreen ?? false;

            if (IsPortrait || viewRequestedFullScreen)
            {
                // Every stacked child, older ones included, is reset to column 0 spanning both
                // columns before the chosen view is raised on top; the other view is hidden.
                foreach (var view in _page.DetailLayout.Children)
                {
                    Grid.SetColumn(view, 0);
                    Grid.SetColumnSpan(view, 2);
                }

                AddAsSingle(_page, viewToAdd);

                viewToAdd.IsVisible = true;
                viewToHide.IsVisible = false;
            }
            else
            {
                AddAsMaster(_page, _masterView);
                AddAsDetail(_page, _detailView);

                // In split mode every child is narrowed to one column, so no older full-width view
                // overlaps the other column.
                foreach (var view in _page.DetailLayout.Children)
                {
                    Grid.SetColumnSpan(view, 1);
                }

                _masterView.IsVisible = _detailView.IsVisible = true;
            }

            Layout.BatchCommit();

            (_masterView as IOrientationChangeAwareView)?.OnOrientationChanged();
            (_detailView as IOrientationChangeAwareView)?.OnOrientationChanged();

            // Popups are resized after the grid has its new column layout.
            _page.UpdatePopupSize();
        }

        #region Animation

        private bool NeedAnimation => !IsSinglePage;

        /// <summary>
        /// In portrait on platforms other than UWP, looks for the last stacked NavigatedPage whose
        /// only nested view is viewToAdd, so returning to a view reuses its page. In single-page
        /// mode it reuses the last NavigatedPage. A new page is created when nothing matches.
        /// </summary>
        private NavigatedPage PrepareLayout(View viewToAdd)
        {
            NavigatedPage prevPage;
            if (!IsSinglePage)
            {
                prevPage = _navigation.NavigationStack
                    .LastOrDefault(p =>
                        p is NavigatedPage navigatedPage && navigatedPage.NestedViews.Count == 1 &&
                        navigatedPage.NestedViews.Contains(viewToAdd)) as NavigatedPage;
            }
            else
            {
                prevPage = _navigation.NavigationStack.LastOrDefault(p => p is NavigatedPage) as NavigatedPage;
            }

            return prevPage ?? new NavigatedPage();
        }

        private bool IsPageInStack(Page page)
        {
            return _navigation.NavigationStack.Contains(page);
        }

        private Page GetLastPage()
        {
            return _navigation.NavigationStack.ToList().LastOrDefault();
        }

        private Page GetPreLastPage()
        {
            var listStack = _navigation.NavigationStack.ToList();
            // Returns null when the stack has fewer than two pages.
            return listStack.Count <= 1 ? null : listStack.ElementAt(listStack.Count - 2);
        }

        /// <summary>
        /// Performs the push or pop and then prunes the stack. status accumulates the steps taken
        /// so the error log shows how far it got. Navigation is skipped in single-page mode when
        /// the page is already stacked, because only its grid changed.
        /// </summary>
        private async Task AnimateAndCleanup(bool isReverse, Page newPage)
        {
            var status = string.Empty;
            
            try
            {
                var pagesToPreserve = new List<Page>();
                if (!IsSinglePage || !IsPageInStack(newPage))
                {
                    // The target page and the current top page are kept out of the pruning below.
                    pagesToPreserve.Add(newPage);
                    pagesToPreserve.Add(GetLastPage());

                    if (!isReverse)
                    {
                        // A forward move to an already stacked page removes it first and polls
                        // every 5 ms until the removal is visible, so the push puts it on top
                        // instead of duplicating it.
                        if (IsPageInStack(newPage))
                        {
                            status += " RemovePage 1 ";

                            _navigation.RemovePage(newPage);
                            while (IsPageInStack(newPage))
                            {
                                await Task.Delay(5);
                            }
                        }

                        status += " PushAsync 1 ";
                        await _navigation.PushAsync(newPage, NeedAnimation);
                    }
                    else
                    {
                        //workaround to push "Reverse" page in stack (if not in the stack)
                        //to support deep push navigation logic.
                        if (!IsPageInStack(newPage))
                        {
                            status += " InsertPageBefore 1 ";

                            // Inserted just below the current top, so the following PopAsync
                            // reveals it.
                            _navigation.InsertPageBefore(newPage, _navigation.NavigationStack.Last());
                        }
                        else if (GetPreLastPage() != newPage)
                        {
                            //workaround for animation logic. if the page is added for "reverse" logic
                            //need to move it to the end of stack in order to achieve expected
                            //animation behaviour
                            status += " InsertPageBefore 2 ";

                            _navigation.RemovePage(newPage);
                            while (IsPageInStack(newPage))
                            {
                                await Task.Delay(5);
                            }

                            _navigation.InsertPageBefore(newPage, _navigation.NavigationStack.Last());
                        }

                        // Popping the top page reveals newPage with a backward animation when
                        // animation applies.
                        await _navigation.PopAsync(NeedAnimation);
                    }
                }

                //cleaning up
                foreach (var page in _navigation.NavigationStack.ToList())
                {
                    // Each remaining page outside pagesToPreserve has its grid trimmed; the stack
                    // is copied with ToList because pages may be removed later.
                    if (page is NavigatedPage navigatedPage && !pagesToPreserve.Contains(navigatedPage))
                    {
                        // Unused means any child that is not the placeholder and that the
                        // navigation service reports as not in use.
                        var unusedControls = navigatedPage.DetailLayout.Children.Where(x =>
                            x != _placeholderView && !_navigationService.IsViewInUse(x)).ToList();

                        //If view is  "Placeholder" (PlaceHolderView) - skip cleaning logic.
                        if (unusedControls.Count == 1 && navigatedPage.NestedViews.Count == 1 &&
                            navigatedPage.NestedViews.First() == unusedControls.First())
                        {
                            // A page whose only nested view is its only unused child keeps its
                            // grid; the page-level pass below may still remove the whole page.
                            continue;
                        }

                        var masterViews = GetMasterViews(navigatedPage);
                        var detailViews = GetDetailViews(navigatedPage);

                        // Repeatedly removes an unused view lying on top of either column,
                        // recomputing both lists after each removal. For example, column 0 holding
                        // [A, B, C] with B and C unused loses C, then B, then stops at A.
                        bool needIterateAgain = true;
                        while (needIterateAgain)
                        {
                            //remove all views that is not in use
                            needIterateAgain = false;
                            var viewToRemove =
                                unusedControls.FirstOrDefault(x =>
                                    x == masterViews.LastOrDefault() || x == detailViews.LastOrDefault());

                            if (viewToRemove != null)
                            {
                                navigatedPage.DetailLayout.Children.Remove(viewToRemove);
                                unusedControls.Remove(viewToRemove);
                                masterViews = GetMasterViews(navigatedPage);
                                detailViews = GetDetailViews(navigatedPage);
                                needIterateAgain = true;
                            }
                        }

                        needIterateAgain = true;
                        while (needIterateAgain)
                        {
                            //remove the oldest unused master views
                            needIterateAgain = false;
                            // While a column still holds more than two views, its oldest unused
                            // view is removed; the loop stops once none of them are unused.
                            if (masterViews.Count > 2)
                            {
                                var viewToRemove = masterViews.FirstOrDefault(x => unusedControls.Contains(x));
                                if (viewToRemove != null)
                                {
                                    navigatedPage.DetailLayout.Children.Remove(viewToRemove);
                                    unusedControls.Remove(viewToRemove);
                                    masterViews = GetMasterViews(navigatedPage);
                                    needIterateAgain = true;
                                }
                            }
                        }

                        needIterateAgain = true;
                        while (needIterateAgain)
                        {
                            //remove the oldest unused detail views
                            needIterateAgain = false;
                            if (detailViews.Count > 2)
                            {
                                var viewToRemove = detailViews.FirstOrDefault(x => unusedControls.Contains(x));
                                if (viewToRemove != null)
                                {
                                    navigatedPage.DetailLayout.Children.Remove(viewToRemove);
                                    unusedControls.Remove(viewToRemove);
                                    detailViews = GetDetailViews(navigatedPage);
                                    needIterateAgain = true;
                                }
                            }
                        }

                        // Views beyond the newest two in a column are still in use, so they are
                        // hidden rather than removed.
                        if (masterViews.Count > 2)
                        {
                            foreach (var view in masterViews.Take(masterViews.Count - 2).ToList())
                            {
                                view.IsVisible = false;
                            }
                        }

                        if (detailViews.Count > 2)
                        {
                            foreach (var view in detailViews.Take(detailViews.Count - 2).ToList())
                            {
                                view.IsVisible = false;
                            }
                        }
                    }
                }

                // A second pass removes whole pages none of whose nested views are in use.
                foreach (var page in _navigation.NavigationStack.ToList())
                {
                    if (page is NavigatedPage navigatedPage && !pagesToPreserve.Contains(navigatedPage))
                    {
                        if (!navigatedPage.NestedViews.Any(x => _navigationService.IsViewInUse(x)))
                        {
                            _navigation.RemovePage(navigatedPage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the nested views, direction, stack type names and
                // status, and it is not rethrown, so the caller's await completes normally. The
                // inner catch still logs if building these details fails.
                try
                {
                    var props = new Dictionary<string, string>();
                    if (newPage is NavigatedPage navigatedPage1)
                    {
                        props.Add("View", $"View: {navigatedPage1.NestedViewsString}, IsReverse: {isReverse}");
                    }

                    // Null stack entries appear as "null" in the joined string.
                    var navigationStackString = string.Join(";", _navigationService.NavigationStack.Select(x => x?.GetType()?.Name ?? "null"));
                    props.Add("NavigationStack", navigationStackString);
                    props.Add("Status", status);

                    Logger.Error(ex, props);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        #endregion
    }
}
