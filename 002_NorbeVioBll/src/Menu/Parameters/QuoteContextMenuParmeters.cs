/*
 * Passes a quote order model to the quote context menu, which uses a fixed id and true as the base
 * flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class QuoteContextMenuParmeters : MenuParameters
	{
		public QuoteOrderModel Model { get; }

		public QuoteContextMenuParmeters(QuoteOrderModel model) : base(MenuId.QuoteContextMenu, true)
		{
			Model = model;
		}
	}
}
