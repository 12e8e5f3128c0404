/*
 * Lets a list view model hold a settable item updater and a filterable list view.
 */
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;

namespace NorbeVio.Content.Shared
{
	public interface IListViewModel
	{
		IListViewItemUpdate ListViewItemUpdater { get; set; }
		IListViewWithFilter ListViewWithFilter { get; set; }
	}
}
