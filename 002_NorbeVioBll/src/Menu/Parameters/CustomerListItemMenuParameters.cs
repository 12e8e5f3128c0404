/*
 * Options for a customer list item's context menu: the customer model, flags for call, SMS and
 * e-mail, and whether the customer has addresses, all read-only after construction.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class CustomerListItemMenuParameters : MenuParameters
    {
        public CustomerListItemModel Model { get; }
        public bool CanCall { get; }
        public bool CanSendSms { get; }
        public bool CanSendEmail { get; }
        public bool HasAddresses { get; }

        public CustomerListItemMenuParameters(MenuId menuId, CustomerListItemModel model, bool canCall, bool canSendSms, bool canSendEmail, bool hasAddresses) : base(menuId)
        {
            // Every instance is a context menu.
            IsContextMenu = true;
            Model = model;
            CanCall = canCall;
            CanSendSms = canSendSms;
            CanSendEmail = canSendEmail;
            HasAddresses = hasAddresses;
        }
    }
}
