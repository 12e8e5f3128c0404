/*
 * Declares the layout state a view binds to: device orientation, main-menu flags, the current
 * main, master and dialog content models, and activity and fade flags, with change notification
 * through INotifyPropertyChanged.
 */
namespace NorbeVio.Core.ViewModels
{
	using System;
	using System.ComponentModel;
	using NorbeVio.Core.Navigation;

	public interface ILayoutViewModel : INotifyPropertyChanged
	{
		DeviceOrientation Orientation { get; set; }

		bool IsPortrait { get; }

		event EventHandler IsPortraitChanged;

		bool IsMainMenuVisible { get; set; }

		bool IsMainMenuEnabled { get; set; }

		bool IsMainMenuSwipeEnabled { get; set; }

		ContentViewModel CurrentModel { get; set; }

		ContentViewModel CurrentMasterModel { get; set; }

		ContentViewModel CurrentDialogModel { get; set; }

		bool IsNavigating { get; set; }

		bool HasActivity { get; }

		bool HasMasterActivity { get; }

		bool HasDetailActivity { get; }

		bool IsFaded { get; }

		bool IsMasterFaded { get; }

		/// <summary>
		/// Portrait and full-screen state each pair an Evaluate method with their own changed
		/// event, which is separate from PropertyChanged.
		/// </summary>
		void EvaluateIsPortrait();

		event EventHandler IsFullScreenChanged;

		void EvaluateIsFullScreen();
	}
}
