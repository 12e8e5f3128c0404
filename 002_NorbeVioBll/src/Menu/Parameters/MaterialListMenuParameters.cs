/*
 * Gives a material list menu its order id and quote-filter flag, using the one-argument base
 * constructor so that no context flag is passed.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MaterialListMenuParameters : MenuParameters
	{
		public int OrderId { get; }
		public bool IsQuoteFilterMode { get; }

		public MaterialListMenuParameters(MenuId menuId, int orderId, bool isQuoteFilterMode) : base(menuId)
		{
			OrderId = orderId;
			IsQuoteFilterMode = isQuoteFilterMode;
		}
	}
}
