using System;
using System.Threading.Tasks;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Core.Navigation
{
	public interface IDialogService
	{
		bool PopupIsPresent { get; }

		Task ShowMessage(string message);

		Task ShowMessage(string message, string title);

		Task ShowMessage(string message, string title, string buttonText, Func<Task> afterHideCallback = null);

		Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Func<bool, Task> afterHideCallback = null);

		/// <param name="animate">The popup fades in; false shows it at once.</param>
		/// <param name="cancellable">False: the user cannot close the popup (the back button leaves it open), so the
		/// caller, who must close it, is not held until it closes.</param>
		/// <param name="ignorePresentingFirstViewController">Only iOS presents a popup from a view controller; on
		/// Android it always goes on the current page, so this changes nothing here.</param>
		Task<TViewModel> ShowPopupAsync<TViewModel, TContext>(TContext viewModelContext, PopupViewSettings viewSettings = null, bool makeCallingThreadWaitForPopupClose = true,
			bool animate = true, bool cancellable = true, bool ignorePresentingFirstViewController = false)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class;

		/// <summary>
		/// Shows the popup with its default settings and returns its view model while it is still open.
		/// </summary>
		Task<TViewModel> ShowPopupAsync<TViewModel, TContext>(TContext viewModelContext)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class
			=> ShowPopupAsync<TViewModel, TContext>(viewModelContext, null, false);

		Task ClosePopupAsync();

		Task ShowErrorMessage<TViewModel>(ErrorMessage errorMessage, PopupViewSettings popupViewSettings)
			where TViewModel : ContentViewModel<ErrorMessage>;

		Task ShowToast(string message);

		Task DisplayToastsQueue();
	}
}
