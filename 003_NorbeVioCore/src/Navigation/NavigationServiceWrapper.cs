/*
 * Wraps a navigation service so that a view model's navigation calls report their owner as caller.
 * The constructor unwraps any nested wrapper down to the innermost real service, and every member
 * forwards to that service. NavigateToAsync and both NavigateBackAsync overloads replace the
 * caller argument with the view model returned by the owner delegate at call time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Navigation
{
	public class NavigationServiceWrapper : INavigationServiceWrapper
	{
		#region Members

		readonly INavigationService _navigationService;
		readonly Func<ContentViewModel> _ownerRetriever;

		#endregion

		public NavigationServiceWrapper(INavigationService navigationService, Func<ContentViewModel> ownerRetriever)
		{
			// Unwrapping here means wrappers never stack: a wrapper built over another wrapper
			// forwards straight to the real service.
			_navigationService = GetRealNavigationService(navigationService);
			_ownerRetriever = ownerRetriever;
		}
		
		public INavigationService GetRealNavigationService()
		{
			// After construction _navigationService is already unwrapped, so this normally returns
			// it unchanged.
			return GetRealNavigationService(_navigationService);
		}

		private INavigationService GetRealNavigationService(INavigationService navigationService)
		{
			if (navigationService is INavigationServiceWrapper)
			{
				// Recurses through each wrapper's own unwrapping until a non-wrapper service is
				// reached.
				return ((INavigationServiceWrapper) navigationService).GetRealNavigationService();
			}

			return navigationService;
		}

		#region INavigationServiceWrapper impl

		public ILayoutViewModel Model
		{
			get { return _navigationService.Model; }
		}

		public bool CanNavigateBack
		{
			get { return _navigationService.CanNavigateBack; }
		}

		public IEnumerable<ContentViewModel> NavigationStack
		{
			get { return _navigationService.NavigationStack; }
		}

		public Task InitializeAsync<TViewModel, TContext>(TContext navigationContext = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class
		{
			return _navigationService.InitializeAsync<TViewModel, TContext>(navigationContext);
		}

		public Task NavigateBackAsync(ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
		{
			// The caller argument is not used. The owner delegate is invoked on every call, so a
			// null delegate throws here.
			return _navigationService.NavigateBackAsync(withCleanupTo, _ownerRetriever.Invoke());
		}

		public Task NavigateBackAsync<TResult>(TResult result, ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
			where TResult : class
		{
			return _navigationService.NavigateBackAsync(result, withCleanupTo, _ownerRetriever.Invoke());
		}

		public Task NavigateToAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null, ContentViewModel caller = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class
		{
			return _navigationService.NavigateToAsync<TViewModel, TContext>(navigationContext, withCleanupTo, _ownerRetriever.Invoke());
		}

		public Task NavigateInPlaceAsync<TViewModel, TContext>(TContext navigationContext = null, ContentViewModel withCleanupTo = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class
		{
			// No caller is passed for in-place and root navigation, so the owner delegate is not
			// consulted.
			return _navigationService.NavigateInPlaceAsync<TViewModel, TContext>(navigationContext, withCleanupTo);
		}

		public Task NavigateToRootAsync<TViewModel, TContext>(TContext navigationContext = null)
			where TViewModel : ContentViewModel<TContext>
			where TContext : class
		{
			return _navigationService.NavigateToRootAsync<TViewModel, TContext>(navigationContext);
		}

		public void PersistState()
		{
			_navigationService.PersistState();
		}

		public bool PersistStateTest()
		{
			return _navigationService.PersistStateTest();
		}

		public event EventHandler Navigated
		{
			// Handlers attach to the real service itself, so removing one through any wrapper over
			// the same service works.
			add { _navigationService.Navigated += value; }
			remove { _navigationService.Navigated -= value; }
		}

		public bool IsViewInUse(View view)
		{
			return _navigationService.IsViewInUse(view);
		}

		public Task ActiveViewModelsProcessDataBaseChanges()
		{
			return _navigationService.ActiveViewModelsProcessDataBaseChanges();
		}

		#endregion
	}
}
