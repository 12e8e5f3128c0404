/*
 * Options for a checklist menu, holding the order id and whether equipment history is shown;
 * unlike the list item variant, it never sets the context menu flag.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class ChecklistMenuParameters : MenuParameters
    {
        public bool IsEquipmentHistory { get; }
        public int OrderId { get; set; }

        public ChecklistMenuParameters(MenuId menuId, int orderId, bool isEquipmentHistory) : base(menuId)
        {
            OrderId = orderId;
            IsEquipmentHistory = isEquipmentHistory;
        }
    }
}
