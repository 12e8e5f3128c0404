/*
 * Pairs a material list item with its order id for a material item menu, always passing true as
 * the base context flag; both values stay settable.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MaterialItemMenuParameters : MenuParameters
	{
		public MaterialItemMenuParameters(MenuId menuId, int orderId, MaterialListItemModel materialItem) : base(menuId, true)
		{
			OrderId = orderId;
			MaterialItem = materialItem;
		}

		public MaterialListItemModel MaterialItem { get; set; }
		public int OrderId { get; set; }
	}
}
