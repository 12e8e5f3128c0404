/*
 * List item interaction: selecting an item without a tap, showing its context menu anchored to a
 * visual element, and a tap command.
 */
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
	public interface IListItemMenuSupport
	{
		System.Threading.Tasks.Task SelectItemWithoutTap(BaseListItemViewModel itemViewModel);
		System.Threading.Tasks.Task ShowListItemContextMenu(BaseListItemViewModel itemViewModel, VisualElement anchor);
		NorbeVio.Core.ViewModels.CustomCommand ItemTappedCommand { get; }
	}
}
