/*
 * Gives an order menu its order id; the caller chooses the menu id and the context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class OrderMenuParameters : MenuParameters
	{
		public int OrderId { get; }

		public OrderMenuParameters(MenuId menuId, int orderId, bool isContextMenu) : base(menuId, isContextMenu)
		{
			OrderId = orderId;
		}
	}
}
