/*
 * Holds an optional quote order for a quote menu. Only the third of the three constructors sets
 * Quote, and it passes false as the context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class QuoteMenuParameters : MenuParameters
	{
		/// <summary>
		/// A public field rather than a property; the first two constructors leave it null.
		/// </summary>
		public QuoteOrderModel Quote;

		public QuoteMenuParameters(MenuId menuId) : base(menuId)
		{
		}
		public QuoteMenuParameters(MenuId menuId, bool isContextMenu) : base(menuId, isContextMenu)
		{
		}

		public QuoteMenuParameters(MenuId menuId, QuoteOrderModel quote) : base(menuId, false)
		{
			Quote = quote;
		}
	}
}
