/*
 * Hides the accept action of a quote context menu while the quote's amount limit is exceeded and
 * waiting for approval; any other status hides nothing.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class QuoteContextMenuManager : AMenuManager
    {
        public QuoteContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // A direct cast, so any other parameter type throws InvalidCastException.
            var menuparams = (QuoteContextMenuParmeters)menuParams;

            var hiddenItems = new List<MenuItemModelId>();
            if (menuparams.Model.AmountLimitExceededStatus == QuoteOrderAmountLimitExceededStatus.ExceededWaitingForApprove)
            {
                hiddenItems.Add(MenuItemModelId.QuoteContextAccept);
            }

            return hiddenItems.ToArray();
        }
    }
}
