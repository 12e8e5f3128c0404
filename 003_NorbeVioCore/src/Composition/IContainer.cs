/*
 * Resolves objects by type and maps view model types to views and back.
 */
using System;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Composition
{
	public interface IContainer
	{
		T Resolve<T>();

		object Resolve(Type type);

		View ResolveViewFor(Type viewModelType);

		ContentViewModel ResolveViewModelFor(Type viewType);
	}
}
