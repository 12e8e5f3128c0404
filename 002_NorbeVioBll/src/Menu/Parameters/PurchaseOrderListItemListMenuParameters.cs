/*
 * Gives a purchase order item list menu its model and a read-only flag; note that the constructor
 * takes the flag before the model.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class PurchaseOrderListItemListMenuParameters : MenuParameters
	{
		public PurchaseOrderListModel Model { get; }
		public bool IsReadOnlyMode { get; }

		public PurchaseOrderListItemListMenuParameters(MenuId menuId, bool isReadOnlyMode, PurchaseOrderListModel model) : base(menuId, true)
		{
			Model = model;
			IsReadOnlyMode = isReadOnlyMode;
		}
	}
}
