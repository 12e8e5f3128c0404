/*
 * Options for a checklist list item's context menu: the item model plus flags for equipment
 * history and order-specific views, all fixed at construction.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class ChecklistListItemMenuParameters : MenuParameters
    {
        public ChecklistListItemModel Model { get; }
        public bool IsEquipmentHistory { get; }
        public bool IsOrderSpecific { get; }

        public ChecklistListItemMenuParameters(MenuId menuId, ChecklistListItemModel model, bool isEquipmentHistory, bool isOrderSpecific) : base(menuId)
        {
            Model = model;
            IsEquipmentHistory = isEquipmentHistory;
            IsOrderSpecific = isOrderSpecific;
            // Every instance is flagged as a context menu.
            IsContextMenu = true;
        }
    }
}
