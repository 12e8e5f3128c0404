/*
 * Contract for a material search content view model that owns an info bar, a search bar and a list
 * of base items. It is started by InitializeAsync with context data and restarted by
 * ReactivateAsync. The owner sets the SearchResultedSingleItem and ItemTapped callbacks. The
 * Public-prefixed methods let outside callers run context-menu and tap processing, and the view
 * model is disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.MaterialSearch.Base
{
	public interface IMaterialSearchContentViewModelBase : IListItemMenuSupport, IDisposable
	{
		IListInfoBarViewModel ListInfoBarViewModel { get; }
		SearchBarViewModelBase SearchBarVM { get; }
		List<BaseMaterialSearchItemViewModel> BaseItems { get; }
		MaterialSearchViewModel.ViewMode ViewMode { get; set; }

		Task PublicProcessContextMenuItemAsync(MenuItemViewModel item);
		Task PublicProcessItemTapped(BaseMaterialSearchItemViewModel item);
		Task InitializeAsync(MaterialSearchContextData contextData);
		Task ReactivateAsync();
		Task AddItemHandlerAsync();
		event EventHandler DisplayOptionsChanged;
		void Invalidate();
		Func<BaseMaterialSearchItemViewModel, Task> SearchResultedSingleItem { get; set; }
		bool SearchResultedSingleItemDisableFirstRun { get; set; }
		Func<BaseMaterialSearchItemViewModel, Task> ItemTapped { get; set; }
		Task HandleScanResult(ScanResult result);
	}
}
