/*
 * Gathers the small contracts the navigation layer relies on. These are the navigation and
 * animation modes, device orientation, and interfaces that platform code or pages implement. The
 * interfaces cover layout, popups, metrics, orientation changes, database refreshes and the app
 * lifecycle. Nothing here holds state or behaviour; each interface only fixes a shape that
 * implementations and the navigation service both follow.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
	public enum NavigationMode
	{
		Forward,
		Backward,
		InPlace,
		Root,
		AutoReplace
	}

	public enum NavigationAnimationStyle
	{
		Default,
		None,
		Forward,
		Backward,
		LeftToRight,
		RightToLeft
	}

	public enum DeviceOrientation
	{
		Portrait,
		Landscape
	}

	public interface IProcessDatabaseChanges
	{
		Task ProcessDatabaseChanges();
	}

	public interface ILayoutAdapter
	{
		bool IsAnimationSupported { get; }

		Page Initialize();

		Task SetViews(View masterView, View detailView, bool isReverse);
	}

	public interface IContentAnalytics
	{
		int GetElapsedMilliseconds(DateTime startTime);

		Tuple<int, int> LogContext(ContentViewModel viewModel, object navigationContext, string navigationMode);

		void SendMetrics(Type viewModelType, Type masterViewModelType, string navigationMode, int totalTime,
			int viewDisplayingTime, int initTime, int viewCreationTime, int viewBindingTime, int contextJsonTime, int loggerTime);
	}

	public interface IMainPage
	{
		bool IsPortrait { get; }

		Page CurrentPage { get; }
	}

	public interface IPopupAwarePage
	{
		bool IsPopupVisible { get; }

		View CurrentPopupView { get; }

		PopupViewSettings CurrentPopupSettings { get; }

		Task<bool> ShowPopupAsync(View popupView, PopupViewSettings popupSettings);

		Task ClosePopupAsync();
	}

	public interface IPopupSizeProvider
	{
		double GetSize();
	}

	public interface IInvalidatableView
	{
		/// <summary>
		/// Receives whether the invalidation follows a backward navigation.
		/// </summary>
		Task Invalidate(bool navigatedBackward);
	}

	/// <summary>
	/// A view told by the layout when the device turns, to lay itself out again.
	/// </summary>
	public interface IOrientationChangeAwareView
	{
		void OnOrientationChanged();
	}

	public interface IGetDeviceOrientation
	{
		DeviceOrientation GetDeviceOrientation();
	}

	public interface ILifeCycleService
	{
		bool KeepScreenOn { get; set; }

		void CloseApplication();

		void ConfirmSuccesfullMigrationToOldClient();

		/// <summary>
		/// Lets platform code supply the HTTP message handler, so callers can build an HttpClient
		/// over a handler the platform provides.
		/// </summary>
		HttpMessageHandler GetHttpMessageHandler();
	}
}
