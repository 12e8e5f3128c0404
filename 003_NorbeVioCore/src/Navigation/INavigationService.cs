/*
 * Declares the app's page navigation over ContentViewModel types, each paired with the class type
 * of the context it opens with. Besides forward, back, in-place and root moves, it exposes the
 * current stack, state persistence and a Navigated event. It also has a hook that asks the active
 * view models to process database changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
	public interface INavigationService
	{
		ILayoutViewModel Model { get; }

		bool CanNavigateBack { get; }

		IEnumerable<ContentViewModel> NavigationStack { get; }

		Task InitializeAsync<TViewModel, TContext>(TContext navigationContext = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class;

		Task NavigateBackAsync(ContentViewModel withCleanupTo = null, ContentViewModel caller = null);

		/// <summary>
		/// This overload hands a class-typed result back along with the backward move.
		/// </summary>
		Task NavigateBackAsync<TResult>(TResult result, ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
			where TResult : class;

		Task NavigateToAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class;

		Task NavigateInPlaceAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class;

		Task NavigateToRootAsync<TViewModel, TContext>(TContext navigationContext = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class;

		void PersistState();

		bool PersistStateTest();

		event EventHandler Navigated;

		bool IsViewInUse(View view);

		Task ActiveViewModelsProcessDataBaseChanges();
	}

	public interface INavigationServiceWrapper : INavigationService
	{
		/// <summary>
		/// Lets code that holds a wrapping implementation reach the INavigationService it wraps.
		/// </summary>
		INavigationService GetRealNavigationService();
	}
}
