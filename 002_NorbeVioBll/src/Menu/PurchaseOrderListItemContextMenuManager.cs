/*
 * Works out which actions a purchase order list item's context menu hides, from the list status
 * and the item's model fetched by id. If no model is found, every item configured for the menu is
 * hidden. Otherwise each action is tested against the status, whether the model is sendable,
 * supplier FTP connections and the HPCBestilling right. The MenuParameters override unpacks the
 * status and id and delegates; the wrapper exposes the status-and-id overload through a
 * factory-supplied instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class PurchaseOrderListItemContextMenuManager : AMenuManager, IPurchaseOrderListItemContextMenuManager
    {
        private readonly ISettingsManager _settingsManager;
        private readonly IGrossistFtpManager _grossistFtpManager;
        private readonly IPurchaseOrderListManager _purchaseOrderListManager;

        public PurchaseOrderListItemContextMenuManager(
            ISettingsManager settingsManager,
            IGrossistFtpManager grossistFtpManager,
            IPurchaseOrderListManager purchaseOrderListManager) : base(settingsManager)
        {
            _settingsManager = settingsManager;
            _grossistFtpManager = grossistFtpManager;
            _purchaseOrderListManager = purchaseOrderListManager;
        }

        public MenuItemModelId[] GetHiddenItems(PurchaseOrderListStatus status, int itemId)
        {
            var hiddenItems = new List<MenuItemModelId>();
            var model = _purchaseOrderListManager.GetPurchaseOrderListModel(itemId, status);

            // hide all if no model (no possible actions)
            if (model == null)
            {
                // create list of actions of the menu
                var allMenuItems = MenuConfiguration.GetMenu(MenuId.PurchaseOrderListItemContextMenu)
                    .MenuItems
                    .Select(x => x.Id)
                    .ToList();

                // add to remove on screen
                hiddenItems.AddRange(allMenuItems);
            }
            // hide conditionally if model not null
            else
            {
                var hasPurchaseOrderItems = model.IsSendable;
                // Sending needs both the NotSent status and a sendable model; for example, a
                // Completed list that has items still hides Send.
                var isValidToSend = status == PurchaseOrderListStatus.NotSent && hasPurchaseOrderItems;

                if (!isValidToSend)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemSend);
                }

                // Tied to the send test, so this is hidden whenever Send is; the || skips the
                // connection query once sending is already invalid.
                if (!isValidToSend || !_grossistFtpManager.HasConnectionsForSupplierQuery())
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus);
                }

                // Adding material and editing stay available only for lists not yet sent.
                if (status != PurchaseOrderListStatus.NotSent)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemAddMaterial);
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemEdit);
                }

                // Copy is offered only for NotSent or Completed lists, and only when the
                // HPCBestilling right is set.
                if ((status != PurchaseOrderListStatus.NotSent && status != PurchaseOrderListStatus.Completed) ||
                    !_settingsManager.GetSettings().RettigheterFlags.HPCBestilling)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemCopy);
                }

                // Delete uses the same status rule as Copy but ignores the right.
                if (status != PurchaseOrderListStatus.NotSent && status != PurchaseOrderListStatus.Completed)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemDelete);
                }

                // Accept appears only for the Receipts status.
                if (status != PurchaseOrderListStatus.Receipts)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemAccept);
                }

                // Info is hidden for unsent lists and for models received without attachment.
                if (status == PurchaseOrderListStatus.NotSent || 
                    model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.WithoutAttachment)
                {
                    hiddenItems.Add(MenuItemModelId.PurchaseOrderListItemInfo);
                }
            }

            return hiddenItems.ToArray();
        }

        /// <summary>
        /// Passes only the status and model id on; the overload fetches the model again by id, so
        /// the passed model's other fields play no part here.
        /// </summary>
        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var params1 = menuParams as PurchaseOrderListItemContextMenuParameters;
            return GetHiddenItems(params1.Status, params1.Model.Id);
        }
    }

    /// <summary>
    /// Forwards the interface call to the instance behind the inherited _lazy field; the
    /// constructor hands the factory to the base class.
    /// </summary>
    public class PurchaseOrderListItemContextMenuManagerWrapper : ContainerObjectWrapper<IPurchaseOrderListItemContextMenuManager>, IPurchaseOrderListItemContextMenuManager
    {
        public MenuItemModelId[] GetHiddenItems(PurchaseOrderListStatus status, int itemId)
        {
            return _lazy.Value.GetHiddenItems(status, itemId);
        }

        public PurchaseOrderListItemContextMenuManagerWrapper(Func<IPurchaseOrderListItemContextMenuManager> factory) : base(factory)
        {
        }
    }
}
