/*
 * State of a list info bar: singular and plural item names, sorting field, order and click
 * command, and displayed, total and added counts. It also holds the owner entity name and the
 * search, sorting-info and visibility flags.
 */
using NorbeVio.Bll.Enums;
using System.Windows.Input;

namespace NorbeVio.Controls
{
	public interface IListInfoBarViewModel
	{
		ICommand SortingLabelClickCommand { get; set; }
		string ItemNameSingular { get; set; }
		string ItemNamePlural { get; set; }
		string SelectedSortingFieldName { get; set; }
		SortingOrder SelectedSortingOrder { get; set; }
		int DisplayedItemsCount { get; set; }
		int TotalItemsCount { get; set; }
		string OwnerEntityName { get; set; }
		bool SearchMode { get; set; }
		bool ShowSortingInfo { get; set; }
		int AddedItemsCount { get; set; }
		bool IsVisible { get; set; }
	}
}
