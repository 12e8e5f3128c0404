/*
 * Hands a quote model to the quote list item menu, which is a context menu unless the caller
 * passes false.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class QuoteListMenuItemParmeters : MenuParameters
	{
		public QuoteModel Model { get; }
		public QuoteListMenuItemParmeters(QuoteModel model, bool isContextMenu = true) : base(MenuId.QuoteListItemContextMenu, isContextMenu)
		{
			Model = model;
		}
	}
}
