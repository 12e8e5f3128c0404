/*
 * Gives a signature menu its order id; the caller chooses the menu id and the context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class SignatureMenuParameters : MenuParameters
	{
		public int OrderId { get; }

		public SignatureMenuParameters(MenuId menuId, int orderId, bool isContextMenu) : base(menuId, isContextMenu)
		{
			OrderId = orderId;
		}
	}
}
