/*
 * Options for a description item menu. One constructor sets only the menu id; the other also
 * passes the context menu flag to the base and records an order id.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class DescriptionItemMenuParameters : MenuParameters
    {
        public DescriptionItemMenuParameters(MenuId menuId) : base(menuId)
        {
        }

        public DescriptionItemMenuParameters(MenuId menuId, int orderId, bool isContextMenu) : base(menuId, isContextMenu)
        {
            OrderId = orderId;
        }

        public int OrderId { get; set; }
    }
}
