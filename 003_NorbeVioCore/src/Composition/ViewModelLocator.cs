using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Composition
{
	/// <summary>
	/// A view marked with AutoWireViewModel gets its view model from the container; a view the
	/// container builds for navigation receives its model from the navigation service instead.
	/// </summary>
	public static class ViewModelLocator
	{
		private static UnityContainerWrapper _container;

		public static readonly BindableProperty AutoWireViewModelProperty =
			BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), false,
				propertyChanged: OnAutoWireViewModelChanged);

		public static void Initialize(UnityContainerWrapper container)
		{
			_container = container;
		}

		public static bool GetAutoWireViewModel(BindableObject bindable)
		{
			return (bool)bindable.GetValue(AutoWireViewModelProperty);
		}

		public static void SetAutoWireViewModel(BindableObject bindable, bool value)
		{
			bindable.SetValue(AutoWireViewModelProperty, value);
		}

		private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(newValue is bool autoWire) || !autoWire || _container == null || bindable.BindingContext != null)
			{
				return;
			}

			var viewType = bindable.GetType();
			if (!_container.ShouldAutoWire(viewType))
			{
				return;
			}

			var viewModel = _container.ResolveViewModelFor(viewType);
			bindable.BindingContext = viewModel;

			// As navigation does, a model is initialized when it gets its context; a wired one gets none, so only
			// a model that takes no navigation context is initialized here.
			for (var type = viewModel.GetType(); type != typeof(ContentViewModel); type = type.BaseType)
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ContentViewModel<>))
				{
					return;
				}
			}

			_ = viewModel.InitializeAsyncInternal();
		}
	}
}
