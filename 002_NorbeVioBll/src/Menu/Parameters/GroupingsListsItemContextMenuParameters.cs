/*
 * Passes a grouping value and a config-lock flag to the groupings list item menu, which always
 * uses the fixed GroupingsListsItemContextMenu id and true as the base context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class GroupingsListsItemContextMenuParameters : MenuParameters
	{
		public GroupingValueModel Model { get; }
		public bool ConfigIsLocked { get; }

		public GroupingsListsItemContextMenuParameters(GroupingValueModel model, bool configIsLocked) : base(MenuId.GroupingsListsItemContextMenu, true)
		{
			Model = model;
			ConfigIsLocked = configIsLocked;
		}
	}
}
