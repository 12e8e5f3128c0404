/*
 * Hides the call, SMS and email entries of a contact list item when its parameters report that
 * action as unavailable.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class ContactListItemMenuManager : AMenuManager
    {
        public ContactListItemMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new List<MenuItemModelId>();

            var p = (ContactListItemMenuParameters)menuParams;
            // A null argument hides nothing, while a non-null argument of another type throws on
            // the cast. Each flag is checked on its own, so any mix of the three entries can be
            // hidden.
            if (p != null)
            {
                if (!p.CanCall)
                {
                    hidedItems.Add(MenuItemModelId.ContactListItemCall);
                }
                if (!p.CanSendSms)
                {
                    hidedItems.Add(MenuItemModelId.ContactListItemSendSms);
                }
                if (!p.CanSendEmail)
                {
                    hidedItems.Add(MenuItemModelId.ContactListItemSendEmail);
                }
            }
            return hidedItems.ToArray();
        }
    }
}
