/*
 * Gives an hours-and-costs list menu its order id and quote-filter flag. Unlike the item version,
 * the order id here is a required int and read-only.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class HoursAndCostsListMenuParameters : MenuParameters
	{
		public int OrderId { get; }
		public bool IsInQuoteFilterMode { get; }

		public HoursAndCostsListMenuParameters(MenuId menuId, int orderId, bool isInQuoteFilterMode, bool isContextMenu) : base(menuId, isContextMenu)
		{
			OrderId = orderId;
			IsInQuoteFilterMode = isInQuoteFilterMode;
		}
	}
}
