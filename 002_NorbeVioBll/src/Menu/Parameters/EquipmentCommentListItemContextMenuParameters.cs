/*
 * Tells the equipment comment item context menu whether the comment is the user's own; the menu id
 * is fixed and true is passed as the base context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class EquipmentCommentListItemContextMenuParameters : MenuParameters
	{
		public bool IsOwnComment { get; }

		public EquipmentCommentListItemContextMenuParameters(bool isOwnComment) : base(MenuId.EquipmentCommentListItemContextMenu, true)
		{
			IsOwnComment = isOwnComment;
		}
	}
}
