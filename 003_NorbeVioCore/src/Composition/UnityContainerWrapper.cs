/*
 * Wraps one Unity container and keeps two dictionaries pairing view model types with view types in
 * both directions. Initialize registers the wrapper itself as IContainer, lets each registration
 * add its types, then passes navigation, dialog and messenger services to ContentViewModel. While
 * ResolveViewFor builds a view, a per-thread field holds that view type, so ShouldAutoWire returns
 * false for the view being resolved.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using Unity;
using Xamarin.Forms;

namespace NorbeVio.Core.Composition
{
	/// <summary>
	/// The application's container over Unity; it also pairs each view model type with its view type.
	/// </summary>
	public class UnityContainerWrapper : IContainer
	{
		private readonly UnityContainer _container = new UnityContainer();
		private readonly Dictionary<Type, Type> _viewByViewModel = new Dictionary<Type, Type>();
		private readonly Dictionary<Type, Type> _viewModelByView = new Dictionary<Type, Type>();

		/// <summary>
		/// The previous value is restored in the finally block, so nested view resolutions each see
		/// their own type and an exception cannot leave a stale type behind.
		/// </summary>
		[ThreadStatic]
		private static Type _viewTypeBeingResolved;

		public void Initialize(params IComponentRegistration[] registrations)
		{
			_container.RegisterInstance<IContainer>(this);

			foreach (var registration in registrations)
			{
				registration.InitializeModule(_container);
			}

			// This runs only after all registrations, because these three services must already be
			// registered before they can be resolved.
			ContentViewModel.StaticInitialize(Resolve<INavigationService>(), Resolve<IDialogService>(), Resolve<IMessenger>());
		}

		public void RegisterBinding<TViewModel, TView>()
			where TViewModel : ContentViewModel
			where TView : View
		{
			// Registering the same view model again overwrites its entry, but the old view's
			// reverse entry stays.
			_viewByViewModel[typeof(TViewModel)] = typeof(TView);
			_viewModelByView[typeof(TView)] = typeof(TViewModel);
		}

		public T Resolve<T>()
		{
			return _container.Resolve<T>();
		}

		public object Resolve(Type type)
		{
			return _container.Resolve(type);
		}

		public View ResolveViewFor(Type viewModelType)
		{
			if (!_viewByViewModel.TryGetValue(viewModelType, out var viewType))
			{
				throw new InvalidOperationException($"No view registered for {viewModelType}.");
			}

			var previous = _viewTypeBeingResolved;
			_viewTypeBeingResolved = viewType;
			try
			{
				return (View)_container.Resolve(viewType);
			}
			finally
			{
				_viewTypeBeingResolved = previous;
			}
		}

		public ContentViewModel ResolveViewModelFor(Type viewType)
		{
			if (!_viewModelByView.TryGetValue(viewType, out var viewModelType))
			{
				throw new InvalidOperationException($"No view model registered for {viewType}.");
			}

			return (ContentViewModel)_container.Resolve(viewModelType);
		}

		internal bool ShouldAutoWire(Type viewType)
		{
			// Example: while view X is being resolved, X gets false, but a different registered
			// view Y inside it gets true.
			return _viewTypeBeingResolved != viewType && _viewModelByView.ContainsKey(viewType);
		}
	}
}
