using System.Collections.Generic;
using System.Linq;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Core.Extensions
{
	public static class ElementExtensions
	{
		public static IDialogService RetrieveDialog(this Element element)
		{
			return FindViewModel(element)?.Dialog;
		}

		public static INavigationService RetrieveNavigation(this Element element)
		{
			return FindViewModel(element)?.Navigation;
		}

		/// <summary>
		/// The type names of the element and its parents, innermost first.
		/// </summary>
		public static IEnumerable<string> RetrieveParentsChain(this Element element)
		{
			return Chain(element).Select(e => e.GetType().FullName).ToList();
		}

		/// <summary>
		/// The type names of the binding contexts along the parent chain, innermost first.
		/// </summary>
		public static IEnumerable<string> RetrieveBoundContextsChain(this Element element)
		{
			return Chain(element).Select(e => e.BindingContext?.GetType().FullName ?? "null").ToList();
		}

		private static ContentViewModel FindViewModel(Element element)
		{
			return Chain(element).Select(e => e.BindingContext).OfType<ContentViewModel>().FirstOrDefault();
		}

		private static IEnumerable<Element> Chain(Element element)
		{
			for (var current = element; current != null; current = current.Parent)
			{
				yield return current;
			}
		}
	}
}
