/*
 * Extends the order-equipment item parameters with tree-view, list-mode, item-count and order
 * inputs for an installation item menu. Every argument after model is optional, and the list mode
 * defaults to Standalone.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class EquipmentListItemMenuParameters : OrderEquipmentListItemMenuParameters
	{
		public bool IsTreeViewMode { get; }
		public InstallationListMode InstallationListMode { get; }
		/// <summary>
		/// Hides the inherited InstallationModel Model with new. The base receives null for its
		/// model, so reading Model through an OrderEquipmentListItemMenuParameters reference yields
		/// null.
		/// </summary>
		public new InstallationItemModel Model { get; }
		public int ItemsCount { get; }
		public OrderModel OrderModel { get; }

		public EquipmentListItemMenuParameters(MenuId menuId, InstallationItemModel model, OrderModel order = null, bool isContext = true, bool isTreeViewMode = false, InstallationListMode installationListMode = InstallationListMode.Standalone, int itemsCount = 0, OrderModel orderModel = null) : base(menuId, null, order, isContext)
		{
			IsTreeViewMode = isTreeViewMode;
			InstallationListMode = installationListMode;
			Model = model;
			ItemsCount = itemsCount;
			// OrderModel is taken from the orderModel argument, not from order, which goes only to
			// the base constructor.
			OrderModel = orderModel;
		}
	}
}
