/*
 * Holds the options for an address item's context menu: it is always flagged as a context menu and
 * records whether a new order may be added.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class AddressItemMenuParameters : MenuParameters
    {
        public bool CanAddNewOrder { get; }

        public AddressItemMenuParameters(MenuId menuId, bool canAddNewOrder) : base(menuId)
        {
            IsContextMenu = true;
            CanAddNewOrder = canAddNewOrder;
        }
    }
}
