/*
 * Holds the installation model for an order equipment item menu, which is a context menu by
 * default; EquipmentListItemMenuParameters builds on this class.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class OrderEquipmentListItemMenuParameters : MenuParameters
	{
		public InstallationModel Model { get; }

		public OrderEquipmentListItemMenuParameters(MenuId menuId, InstallationModel model, OrderModel order = null, bool isContextMenu = true, int itemsCount = 0) : base(menuId, isContextMenu)
		{
			Model = model;
		}
	}
}
