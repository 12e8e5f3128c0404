/*
 * Decides which actions a checklist list item's context menu hides. The inputs are the order's
 * lock state, whether the list shows equipment history or order-specific checklists, customer
 * signing, and the order's own flags. The checklist manager supplies the lock state and the
 * conformity-declaration rule, and settings decide whether signed checklists are read-only. When
 * the order is free or locked, most actions are hidden at once; otherwise each action has its own
 * rule.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class ChecklistListItemContextMenuManager : AMenuManager
    {
        private readonly IChecklistManager _checklistManager;

        public ChecklistListItemContextMenuManager(ISettingsManager settings,
            IChecklistManager checklistManager) : base(settings)
        {
            _checklistManager = checklistManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new HashSet<MenuItemModelId>();
            var p = (ChecklistListItemMenuParameters)menuParams;

            var isHistory = p.IsEquipmentHistory;
            var isOrderSpecific = p.IsOrderSpecific;
            // Model is dereferenced straight away, so the parameters must carry a non-null
            // checklist model.
            var model = p.Model;

            var orderId = model.OrderId;

            // One lock lookup supplies the order lock record, the order, the free-or-locked flag
            // and the ownership flag used below.
            var lockResult = _checklistManager.IsOrderChecklistLocked(orderId, model);

            var olk = lockResult.OrderLock;
            var order = lockResult.Order;

            if (!lockResult.IsFreeOrLocked) //order is not free or locked   
            {
                if (!_checklistManager.CanAddDeclarationOfConformity(lockResult.IsOrderOwner, isOrderSpecific, isHistory, model))
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemConformityDeclaration);
                }

                if (isHistory)
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemSignature);
                }

                if (isOrderSpecific || isHistory || (Settings.ChecklistSignedReadonly && model.IsSignedByCustomer))
                //can not edit single checklist
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemEditProperties);
                }

                // Copy and delete need a lock record; without one, both are hidden.
                if (olk != null)
                {
                    if ((olk.CheckListLock || olk.FreeOrderLock || olk.CustomerSignatureLock) || isOrderSpecific || isHistory)
                    {
                        hidedItems.Add(MenuItemModelId.ChecklistListItemCopy);
                    }

                    // Delete is also hidden when the model itself forbids deletion or the customer
                    // signature lock is on.
                    if ((model.CanNotBeDeleted || olk.CustomerSignatureLock) || isOrderSpecific || isHistory || (Settings.ChecklistSignedReadonly && model.IsSignedByCustomer))
                    {
                        hidedItems.Add(MenuItemModelId.ChecklistListItemDelete);
                    }
                }
                else
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemDelete);
                    hidedItems.Add(MenuItemModelId.ChecklistListItemCopy);
                }

                if (model.IsSignedByCustomer || isHistory)
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemTakePicture);
                }

                if (order != null)
                {
                    // Groupings are shown only for a non-history list whose order has KB1 or KB2
                    // set or a Fase above zero. For example, Fase 0 with both flags false hides
                    // them, and a missing order hides them too.
                    if (!(order.KB1 || order.KB2 || order.Fase > 0) || isHistory)
                    {
                        hidedItems.Add(MenuItemModelId.ChecklistListItemGroupings);
                    }
                }
                else
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemGroupings);
                }
                if (isHistory)
                {
                    hidedItems.Add(MenuItemModelId.ChecklistListItemShowDocuments);
                }
            }
            else
            {
                // This branch hides seven entries at once but leaves show-documents and the report
                // alone.
                hidedItems.Add(MenuItemModelId.ChecklistListItemConformityDeclaration);
                hidedItems.Add(MenuItemModelId.ChecklistListItemSignature);
                hidedItems.Add(MenuItemModelId.ChecklistListItemEditProperties);
                hidedItems.Add(MenuItemModelId.ChecklistListItemCopy);
                hidedItems.Add(MenuItemModelId.ChecklistListItemDelete);
                hidedItems.Add(MenuItemModelId.ChecklistListItemTakePicture);
                hidedItems.Add(MenuItemModelId.ChecklistListItemGroupings);
            }

            // Applies in both branches: order-specific lists never offer the single-checklist
            // report.
            if (isOrderSpecific)
            {
                hidedItems.Add(MenuItemModelId.ChecklistListItemReport);
            }

            return hidedItems.ToArray();
        }
    }
}
