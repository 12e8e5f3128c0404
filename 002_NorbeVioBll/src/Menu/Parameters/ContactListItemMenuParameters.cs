/*
 * Options for a contact list item's context menu: the contact model and whether call, SMS and
 * e-mail actions are offered, all read-only after construction.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class ContactListItemMenuParameters : MenuParameters
    {
        public ContactModel Model { get; }
        public bool CanCall { get; }
        public bool CanSendSms { get; }
        public bool CanSendEmail { get; }

        public ContactListItemMenuParameters(MenuId menuId, ContactModel model, bool canCall, bool canSendSms, bool canSendEmail) : base(menuId)
        {
            // Always flagged as a context menu.
            IsContextMenu = true;
            Model = model;
            CanCall = canCall;
            CanSendSms = canSendSms;
            CanSendEmail = canSendEmail;
        }
    }
}
