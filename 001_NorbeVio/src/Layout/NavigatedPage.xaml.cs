/*
 * Hosts page content in a grid and stacks popups in an AbsoluteLayout named PopupHolder layered
 * above it. Each shown popup appends a tappable dimming BoxView and then the popup view, and
 * pushes its settings onto a concurrent stack whose top is the active popup. Showing, closing and
 * closing all take one single-slot semaphore and do their UI work through ThreadHelper's
 * main-thread dispatch. Bounds come from the popup's width and height providers, either centered
 * proportionally or placed beside an anchor element. Any resize of the holder recomputes all popup
 * bounds, and tall popups with a percentage width are capped at 90% of the holder's height.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using ContentView = Xamarin.Forms.ContentView;
using Page = Xamarin.Forms.Page;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using VisualElement = Xamarin.Forms.VisualElement;

namespace NorbeVio.Layout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigatedPage : ContentPage, IPopupAwarePage
    {
        private static readonly double popup_top_padding = 10;
        /// <summary>
        /// Keeps an anchored popup this many units above the holder's bottom edge when
        /// CalculatePopupSize shifts it upward.
        /// </summary>
        private static readonly double popup_bottom_padding = 10;

        public Grid DetailLayout => ContentLayout;

		/// <summary>
		/// Falls back to portrait when the BindingContext is not an ILayoutViewModel;
		/// GetPopupDimensionSize uses this to choose between portrait and landscape percentages.
		/// </summary>
		private bool IsPortrait => (BindingContext as ILayoutViewModel)?.IsPortrait ?? true;

        /// <summary>
        /// Builds a new list from ContentLayout's children on every access.
        /// </summary>
        public System.Collections.Generic.List<View> NestedViews => ContentLayout.Children.ToList();

        /// <summary>
        /// The last child is the top popup view, because each show adds its fader before the view;
        /// Last() throws on an empty holder.
        /// </summary>
        public View CurrentPopupView => PopupHolder.Children.Last();

        /// <summary>
        /// Holds the settings of popups still open, most recent on top, so the stack order matches
        /// the order of fader and popup pairs in PopupHolder.
        /// </summary>
        private readonly ConcurrentStack<PopupViewSettings> _popupParametersBackup = new ConcurrentStack<PopupViewSettings>();
        /// <summary>
        /// A single slot serializes show and close. It is not reentrant, so none of these methods
        /// may be awaited from inside another's main-thread callback while the slot is held.
        /// </summary>
        private readonly SemaphoreSlim _mutex = new SemaphoreSlim(1);

        public NavigatedPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts only when the context becomes null, logging the types of the nested views and the
        /// current stack trace.
        /// </summary>
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            if (BindingContext == null)
            {
                var bindedNames = string.Join("; ", NestedViews.Select(x => x.GetType().Name));
                Logger.Error("Navigated page BindingContext null " + bindedNames + " " + Environment.NewLine
                                    + " " + Environment.StackTrace + " " + Environment.NewLine);
            }
        }

        public string NestedViewsString => string.Join("; ", NestedViews.Select(x => x.GetType().Name));

		/// <summary>
		/// Closes only the topmost popup. Its settings are read before the semaphore is taken, so
		/// the internal method checks again that they are still on top.
		/// </summary>
		public async Task ClosePopupAsync()
		{
			var popupSettings = GetTopPopupParameters();
			await ClosePopupAsyncInternal(popupSettings);
		}

		private PopupViewSettings GetTopPopupParameters()
		{
			// TryPeek leaves popupSettings null on an empty stack, so callers get null when no
			// popup is open.
			_popupParametersBackup.TryPeek(out PopupViewSettings popupSettings);
			return popupSettings;
		}

		private async Task ClosePopupAsyncInternal(PopupViewSettings settings)
		{
			// ConfigureAwait(false) means the continuation may run off the UI thread, which is why
			// the view work below is dispatched to the main thread.
			await _mutex.WaitAsync().ConfigureAwait(false);

			try
			{
				await ThreadHelper.BeginInvokeOnMainThread(async () =>
				{
					// Ignores stale settings, for example after a double tap on the fader or after
					// CloseAllPopups ran. This keeps a close idempotent and prevents a lower popup
					// from being removed by mistake.
					if (settings != null && GetTopPopupParameters() == settings)
					{
						_popupParametersBackup.TryPop(out settings);

					    // Settings can be popped with no children present; in that case the holder
					    // is only hidden.
					    if (PopupHolder.Children.Count == 0)
					    {
					        PopupHolder.IsVisible = false;
					        PopupHolder.Opacity = 0;
					    }
					    else
					    {
					        var popupContent = PopupHolder.Children.Last();
					        // Each show appends a fader and then its view, so the last BoxView is
					        // the fader paired with the top popup.
					        var fader = PopupHolder.Children.Last(x => x is BoxView);

					        // Only auto-height popups had this handler attached in
					        // CalculatePopupSize.
					        if(settings.HeightProvider is AutoPopupSizeProvider)
					            popupContent.SizeChanged -= PopupViewOnSizeChanged;

					        // The fader's fade is not awaited, so both fades run together over 150
					        // ms and only the view's fade is awaited.
					        fader?.FadeTo(0, 150, Easing.CubicInOut);
					        await popupContent.FadeTo(0, 150, Easing.CubicInOut);
					        // The holder stays visible only while some child still has nonzero
					        // opacity, meaning a popup underneath remains.
					        PopupHolder.IsVisible = PopupHolder.Children.Any(x => x.Opacity > 0);

					        (popupContent?.BindingContext as ContentViewModel)?.Dispose();
					        PopupHolder.Children.Remove(popupContent);

					        if (fader != null)
					            PopupHolder.Children.Remove(fader);

					        // After removal the last remaining child is the popup underneath, so
					        // it becomes the current dialog, or none is current if nothing is
					        // left.
					        if (BindingContext is ILayoutViewModel layoutVm)
					            layoutVm.CurrentDialogModel = PopupHolder.Children.Any()
					                ? PopupHolder.Children.Last().BindingContext as ContentViewModel
					                : null;
					    }

						// Signals anyone waiting for this popup to close; TrySetResult does not
						// throw if the result was already set.
						settings.PopupClosedTaskCompletionSource.TrySetResult(true);

						// Recomputes the background against the main content now that this popup
						// has gone.
						LayoutAdapter.SetBackgroundColorForIPhoneX(this, NestedViews.FirstOrDefault());

					}
				});
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				_mutex.Release();
			}
		}

		/// <summary>
		/// Removes every popup at once without animation, detaching handlers, disposing view models
		/// and completing every close signal.
		/// </summary>
		public async Task CloseAllPopups()
		{
			// Waits asynchronously, like the other paths.
			await _mutex.WaitAsync().ConfigureAwait(false);

			try
			{
				await ThreadHelper.BeginInvokeOnMainThread(() =>
				{
					PopupHolder.IsVisible = false;

					if (PopupHolder.Children.Count > 0)
					{
						var popups = PopupHolder.Children.Where(x => !(x is BoxView)).ToArray();
						// Both arrays run oldest first. For example, after showing A and then B
						// the children are [fA, A, fB, B], popups is [A, B], and the reversed
						// stack is [A, B], so an index pairs each view with its own settings.
						var popupSettings = _popupParametersBackup.Reverse().ToArray();

					    for (int index = 0; index < popups.Length; index++)
					    {
					        var popup = popups[index];

					        if(popupSettings.ElementAt(index).HeightProvider is AutoPopupSizeProvider)
					            popup.SizeChanged -= PopupViewOnSizeChanged;

					        (popup.BindingContext as ContentViewModel)?.Dispose();
					    }

						// Clear also removes the faders, which the popups array excluded.
						PopupHolder.Children.Clear();
					}

					if (BindingContext is ILayoutViewModel layoutVm)
						layoutVm.CurrentDialogModel = null;

					PopupViewSettings popupSetting = null;

					// Drains the stack even when the holder had no children, so no close waiter is
					// left pending.
					while (_popupParametersBackup.TryPop(out popupSetting))
					{
						popupSetting.PopupClosedTaskCompletionSource.TrySetResult(true);
					}

					return Task.CompletedTask;
				});
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				_mutex.Release();
			}
		}

        public bool IsPopupVisible => GetTopPopupParameters() != null;

        public PopupViewSettings CurrentPopupSettings => GetTopPopupParameters();

	    /// <summary>
	    /// Pairs the flags and bounds that are applied together to a view through AbsoluteLayout.
	    /// </summary>
	    private class PopupSize
	    {
	        public AbsoluteLayoutFlags Flags { get; set; }

	        public Rectangle Bounds { get; set; }

	        public PopupSize(AbsoluteLayoutFlags flags, Rectangle bounds)
	        {
	            Flags = flags;
	            Bounds = bounds;
	        }
	    }

	    private PopupSize CalculatePopupSize(View popupView, PopupViewSettings popupSettings)
	    {
	        // With every flag bit set, the default bounds (0,0,1,1) fill the holder
	        // proportionally. This applies when a provider is missing or the popup has neither an
	        // anchor nor a centered position.
	        AbsoluteLayoutFlags absoluteLayoutFlags = (AbsoluteLayoutFlags)(-1);
	        Rectangle layoutBounds = new Rectangle(0, 0, 1, 1);

	        if (popupSettings.HeightProvider != null && popupSettings.WidthProvider != null)
	        {
	            if (popupSettings.Anchor != null || popupSettings.PopupPosition == PopupPosition.Center)
	            {
	                double popupWidth = popupSettings.WidthProvider.GetSize();
	                double popupHeight = GetPopupHeight(popupSettings);

	                if (popupSettings.PopupPosition == PopupPosition.Center)
	                {
	                    absoluteLayoutFlags = AbsoluteLayoutFlags.PositionProportional;

	                    // A width of zero or less becomes proportional. GetPopupDimensionSize then
	                    // returns Math.Max(0, 1) = 1, so the popup takes the full width.
	                    if (popupSettings.WidthProvider is PercentagePopupSizeProvider || popupWidth <= 0)
	                        absoluteLayoutFlags |= AbsoluteLayoutFlags.WidthProportional;

	                    bool isAutoSize = popupSettings.HeightProvider is AutoPopupSizeProvider;
	                    // Auto height is never made proportional, even when its reported size is
	                    // zero or less, because its bounds are corrected later by
	                    // PopupViewOnSizeChanged.
	                    if (popupSettings.HeightProvider is PercentagePopupSizeProvider || (!isAutoSize && popupHeight <= 0))
	                    {
	                        absoluteLayoutFlags |= AbsoluteLayoutFlags.HeightProportional;
	                    }

	                    double width = GetPopupDimensionSize(popupSettings.WidthProvider, popupWidth);
	                    double height = GetPopupDimensionSize(popupSettings.HeightProvider, popupHeight);

	                    if (isAutoSize)
	                    {
	                        popupView.SizeChanged -= PopupViewOnSizeChanged;
	                        popupView.SizeChanged += PopupViewOnSizeChanged;
	                    }

	                    // With PositionProportional set, a position of 0.5,0.5 centers the popup
	                    // in the holder.
	                    layoutBounds = new Rectangle(0.5, 0.5, width, height);
	                }
	                else
	                {
	                    // Anchored popups use absolute coordinates for position and height.
	                    var popupPos = GetPopupCoordinates(popupSettings);

	                    var availableHeight = PopupHolder.Height;
	                    var shiftedTop = popupPos.Y;

	                    // Example: holder height 800, popup height 300 and anchor Y 600 give 900 >
	                    // 790, so shiftedTop becomes 800 - 10 - 300 = 490.
	                    if (shiftedTop + popupHeight > availableHeight - popup_bottom_padding)
	                    {
	                        shiftedTop = availableHeight - popup_bottom_padding - popupHeight;
	                    }



	                    if (popupWidth > 0)
	                    {
	                        absoluteLayoutFlags = AbsoluteLayoutFlags.None;
	                        layoutBounds = new Rectangle(popupPos.X, shiftedTop, popupWidth, popupHeight);
	                    }
	                    else
	                    {
	                        // Only the width is proportional here: the popup spans the full holder
	                        // width while X stays absolute.
	                        absoluteLayoutFlags = AbsoluteLayoutFlags.WidthProportional;
	                        layoutBounds = new Rectangle(popupPos.X, shiftedTop, 1, popupHeight);
	                    }
	                }
	            }
	        }

	        PopupSize popupSize = new PopupSize(absoluteLayoutFlags, layoutBounds);
	        return popupSize;
	    }

		/// <summary>
		/// Returns false after logging if any step throws. The settings are pushed before size
		/// calculation because PopupViewOnSizeChanged finds them on the stack by view.
		/// </summary>
		public async Task<bool> ShowPopupAsync(View popupView, PopupViewSettings popupSettings)
		{
			await _mutex.WaitAsync().ConfigureAwait(false);

			try
			{
				await ThreadHelper.BeginInvokeOnMainThread(async () =>
				{
					// Lets UpdatePopupSize and PopupViewOnSizeChanged find the view from its
					// settings.
					popupSettings.ActualPopupView = popupView;
					_popupParametersBackup.Push(popupSettings);

                    var popupSize = CalculatePopupSize(popupView, popupSettings);
                    var absoluteLayoutFlags = popupSize.Flags;
                    var layoutBounds = popupSize.Bounds;

                    if (!PopupHolder.IsVisible)
				    {
				        PopupHolder.IsVisible = true;
				    }

					AbsoluteLayout.SetLayoutFlags(popupView, absoluteLayoutFlags);
					AbsoluteLayout.SetLayoutBounds(popupView, layoutBounds);

                    // mark popup
				    if (BindingContext is ILayoutViewModel layoutVm)
				        layoutVm.CurrentDialogModel = popupView.BindingContext as ContentViewModel;

				    var fader = new BoxView()
					{
						BackgroundColor = (Color)Application.Current.Resources["GrayFadeoutBackgroundColor"],
                        Opacity = 0
					};

					// Tapping the dimmed area closes the top popup unless it is modal. It goes
					// through ClosePopupAsyncInternal, so it waits for the semaphore.
					fader.GestureRecognizers.Add(new TapGestureRecognizer()
					{
                        Command = new CustomCommand(async () =>
						{
                            var settings = GetTopPopupParameters();
                            if (settings != null && !settings.IsModal)
                            {
                                await ClosePopupAsyncInternal(settings);
                            }
						})
					});

					AbsoluteLayout.SetLayoutFlags(fader, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutBounds(fader, new Rectangle(0, 0, 1, 1));

					// Starts transparent so the popup does not appear before its fade-in.
					popupView.Opacity = 0;
					PopupHolder.Children.Add(fader);
					PopupHolder.Children.Add(popupView);

					// Only full-holder proportional bounds treat the popup as full screen for the
					// background colour adjustment.
					if(layoutBounds == new Rectangle(0,0,1,1))
					    LayoutAdapter.SetBackgroundColorForIPhoneX(this, popupView);

					if (!popupSettings.Animate)
					{
						// Without animation both elements become fully opaque immediately.
						fader.Opacity = popupView.Opacity = 1;
						return;
					}

					fader.FadeTo(1, 150, Easing.CubicInOut);
					await popupView.FadeTo(1, 150, Easing.CubicInOut);
				});

				return true;
			}
			catch (Exception ex)
			{
				NorbeVio.Core.Logging.Logger.Error(ex);
				return false;
			}
			finally
			{
				_mutex.Release();
			}
		}

        private void PopupViewOnSizeChanged(object sender, EventArgs e)
        {
            var popupView = (View) sender;
            // Settings are matched by view identity through ActualPopupView.
            var popupModel = _popupParametersBackup.First(x => x.ActualPopupView == popupView);

            // Caps the height at 90% of the holder, rounded up. For example, a holder height of
            // 700 gives 630.
            var maxHeight = Math.Ceiling(PopupHolder.Height * 0.9);
            if (popupView.Height > maxHeight)
            {
                // Only popups with a percentage width are given new bounds; all others keep their
                // layout.
                if (!(popupModel?.WidthProvider is PercentagePopupSizeProvider sizeProviderWidth))
                    return;

                double width = GetPopupDimensionSize(sizeProviderWidth, PopupHolder.Width);
                double height = Math.Min(popupView.Height, maxHeight);

                var popupBounds = new Rectangle(0.5, 0.5, width, height);
                // Clearing HeightProportional makes the capped height absolute while keeping the
                // proportional centering flags.
                AbsoluteLayout.SetLayoutFlags(popupView, AbsoluteLayout.GetLayoutFlags(popupView) & ~AbsoluteLayoutFlags.HeightProportional);
                AbsoluteLayout.SetLayoutBounds(popupView, popupBounds);
            }
        }

        /// <summary>
        /// Starts from the anchor's position within its parent and offsets it by the requested
        /// side. It then walks up the ancestors and adds their offsets to reach page coordinates.
        /// </summary>
        private Point GetPopupCoordinates(PopupViewSettings popupSettings)
		{
			var anchorX = popupSettings.Anchor.X;
			var anchorY = popupSettings.Anchor.Y;

			// Left and Top subtract the popup's size so its edge meets the anchor; BottomRight
			// aligns the popup's right edge with the anchor's right edge.
			if (popupSettings.PopupPosition == PopupPosition.Left)
				anchorX -= popupSettings.WidthProvider.GetSize();
			else if (popupSettings.PopupPosition == PopupPosition.Right)
				anchorX += popupSettings.Anchor.Width;
			else if (popupSettings.PopupPosition == PopupPosition.Top)
				anchorY -= popupSettings.HeightProvider.GetSize();
			else if (popupSettings.PopupPosition == PopupPosition.Bottom)
				anchorY += popupSettings.Anchor.Height;
			else if (popupSettings.PopupPosition == PopupPosition.BottomRight)
			{
				anchorX += popupSettings.Anchor.Width - popupSettings.WidthProvider.GetSize();
				anchorY += popupSettings.Anchor.Height;
			}

		    if (!(popupSettings.Anchor.Parent is App))
		    {
		        var parent = popupSettings.Anchor.Parent;

		        while (parent != null)
		        {
		            // Adds the offset of each ancestor view except a page's direct child.
		            if (parent is View view && !(parent.Parent is Page))
		            {
		                anchorX += view.X;
		                anchorY += view.Y;
		            }

		            if (parent is ContentPage contentPage)
		                anchorY -= contentPage.Y;

		            // Subtracts the scroll offset so the popup follows content that has scrolled.
		            if (parent is ScrollView scrollView)
		                anchorY -= scrollView.ScrollY;

		            // The walk stops at App or at the top of the tree.
		            parent = parent.Parent is App ? null : parent.Parent;
		        }
		    }

		    // Clamps to non-negative values so the popup never starts off the left or top edge.
		    anchorX = Math.Max(0, anchorX);
		    anchorY = Math.Max(0, anchorY);

		    var popupPosition = new Point(anchorX, anchorY);
			return popupPosition;
		}

		/// <summary>
		/// Reapplies the layout of each open popup, oldest first, and then reruns the 90% height
		/// cap.
		/// </summary>
		public void UpdatePopupSize()
		{
			if (_popupParametersBackup.Count > 0)
			{
				var popupsSettings = _popupParametersBackup.Reverse().ToList();

				for (var i = 0; i < popupsSettings.Count; i++)
				{
					var popupInfo = popupsSettings.ElementAt(i);
					var popup = popupInfo.ActualPopupView;

					if (popup != null)
					{
				        var popupSize = CalculatePopupSize(popup, popupInfo);
				        var flags = popupSize.Flags;
				        var bounds = popupSize.Bounds;

					    AbsoluteLayout.SetLayoutFlags(popup, flags);
					    AbsoluteLayout.SetLayoutBounds(popup, bounds);
					    PopupViewOnSizeChanged(popup, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// For percentage providers, a positive SizePercentage wins; otherwise the value for the
		/// current orientation is used. Auto providers report their own size, and any other
		/// provider gets the default raised to at least 1.
		/// </summary>
		private double GetPopupDimensionSize(IPopupSizeProvider sizeProvider, double defaultSize)
		{
			if (sizeProvider is PercentagePopupSizeProvider sizeProviderP)
			{
				if (sizeProviderP.SizePercentage > 0)
				    return sizeProviderP.SizePercentage;
				
				if (!IsPortrait)
				    return sizeProviderP.LandscapeSizePercentage;

                return sizeProviderP.PortraitSizePercentage;
			}

			if (sizeProvider is AutoPopupSizeProvider sizeProviderA)
				return sizeProviderA.GetSize();

            return Math.Max(defaultSize, 1);
        }

		/// <summary>
		/// Example: with a holder height of 500 the cap is 450, so a provider height of 600 becomes
		/// 450. With no provider, 450 is returned.
		/// </summary>
		private double GetPopupHeight(PopupViewSettings currentPopupSettings)
		{
			var maxHeight = Math.Ceiling(PopupHolder.Height * 0.9);

			if (currentPopupSettings?.HeightProvider != null)
			{
				var height = currentPopupSettings.HeightProvider.GetSize();

				if (height > maxHeight)
					height = maxHeight;

				return height;
			}

			return maxHeight;
		}

        /// <summary>
        /// Any resize of the holder, such as a rotation, recomputes the bounds of every open popup.
        /// </summary>
        private void PopupHolder_OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePopupSize();
        }
    }
}
