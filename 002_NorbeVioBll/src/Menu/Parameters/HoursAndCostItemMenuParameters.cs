/*
 * Holds the inputs for an hours-and-cost item menu: the record id, an optional order id and two
 * mode flags. The caller chooses the menu id and the context flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class HoursAndCostItemMenuParameters : MenuParameters
	{
		public HoursAndCostItemMenuParameters(MenuId menuId, int hoursAndCostId, int? orderId, bool isAddedToOrder, bool isInQuoteFilterMode, bool isContextMenu) : base(menuId, isContextMenu)
		{
			HoursAndCostId = hoursAndCostId;
			OrderId = orderId;
			IsAddedToOrder = isAddedToOrder;
			IsInQuoteFilterMode = isInQuoteFilterMode;
		}

		public int HoursAndCostId { get; set; }
		/// <summary>
		/// Null when the item has no order id; all four values stay settable after construction.
		/// </summary>
		public int? OrderId { get; set; }
		public bool IsAddedToOrder { get; set; }
		public bool IsInQuoteFilterMode { get; set; }
	}
}
