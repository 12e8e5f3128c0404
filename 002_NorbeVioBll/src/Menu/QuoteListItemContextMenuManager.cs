/*
 * Hides quote list item actions based on the item model: Accept while the amount limit is exceeded
 * and waiting for approval, and Delete once the model has a positive quote id.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class QuoteListItemContextMenuManager : AMenuManager
    {
        public QuoteListItemContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();

            var menuparams = (QuoteListMenuItemParmeters)menuParams;
            if (menuparams.Model.AmountLimitExceededStatus == QuoteOrderAmountLimitExceededStatus.ExceededWaitingForApprove)
            {
                hiddenItems.Add(MenuItemModelId.QuoteList_Accept);
            }

            // A QuoteId of zero or less keeps Delete; for example, QuoteId 12 hides it.
            if (menuparams.Model.QuoteId > 0)
            {
                hiddenItems.Add(MenuItemModelId.QuoteList_Delete);
            }

            return hiddenItems.ToArray();
        }
    }
}
