/*
 * Decides whether a purchase order list item menu hides its send and supplier status actions. Both
 * are hidden in read-only mode or when the purchase order manager reports the order as not valid
 * for sending; the status check also needs a supplier query connection.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class PurchaseOrderListItemListMenuManager : AMenuManager
    {
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly IGrossistFtpManager _grossistFtpManager;

        public PurchaseOrderListItemListMenuManager(ISettingsManager settings, IPurchaseOrderManager purchaseOrderManager, IGrossistFtpManager grossistFtpManager) : base(settings)
        {
            _purchaseOrderManager = purchaseOrderManager;
            _grossistFtpManager = grossistFtpManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var listParams = (PurchaseOrderListItemListMenuParameters)menuParams;

            var hiddenIndexes = new List<MenuItemModelId>();

            // Validity is computed once up front, so the manager is queried even in read-only
            // mode.
            var validForSend = IsPurchaseOrderValidForSend(listParams.Model);
            if (listParams.IsReadOnlyMode || !validForSend)
            {
                hiddenIndexes.Add(MenuItemModelId.PurchaseOrderListItemSend);
            }

            if (listParams.IsReadOnlyMode || !validForSend || !_grossistFtpManager.HasConnectionsForSupplierQuery())
            {
                hiddenIndexes.Add(MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus);
            }

            return hiddenIndexes.ToArray();
        }


        /// <summary>
        /// The manager returns a number; only values above zero count as valid, so zero or a
        /// negative result hides both actions.
        /// </summary>
        private bool IsPurchaseOrderValidForSend(PurchaseOrderListModel model)
        {
            return _purchaseOrderManager.IsPurchaseOrderValidForSend(model.Id) > 0;
        }
    }
}
