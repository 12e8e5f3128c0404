/*
 * Passes a purchase order list model and its status to a purchase order item context menu; the
 * caller picks the menu id, and true goes to the base.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class PurchaseOrderListItemContextMenuParameters : MenuParameters
	{
		public PurchaseOrderListModel Model { get; }
		public PurchaseOrderListStatus Status { get; }

		public PurchaseOrderListItemContextMenuParameters(MenuId menuId, PurchaseOrderListModel itemViewModel, PurchaseOrderListStatus status) : base(menuId, true)
		{
			Model = itemViewModel;
			Status = status;
		}
	}
}
