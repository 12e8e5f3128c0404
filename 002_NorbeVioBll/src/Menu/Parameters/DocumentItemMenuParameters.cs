/*
 * Carries the menu id, one document list item and a history-mode flag for a document item menu,
 * which is always marked as a context menu.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class DocumentItemMenuParameters : MenuParameters
	{
		/// <summary>
		/// Hides the base Model with new, so code that holds this object as a MenuParameters reads
		/// the base member, not this one.
		/// </summary>
		public new DocumentListItemModel Model { get; }
		public bool IsHistoryMode { get; }

		public DocumentItemMenuParameters(MenuId menuId, DocumentListItemModel model, bool isHistoryMode) : base(menuId)
		{
			IsContextMenu = true;
			Model = model;
			IsHistoryMode = isHistoryMode;
		}
	}
}
