/*
 * Builds the display model for one checklist and saves edits to its items. GetChecklistById loads
 * a SluttReg through the repository the caller passes in. It then walks the template rows that
 * share the checklist's FR_SluttkontrollType in Pos order and turns each non-label row into an
 * item. Each item carries the stored state and measuring info plus per-order material and hours
 * counts. SaveCommonItemValue writes one item back, then lets the model's static helpers repeat
 * that write for dependent subitems and items. Each write marks the order as changed.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class ChecklistItemManager : InvalidatingManagerBase, IChecklistItemManager
    {
        private const string OnlyDateFormat = "d";
        private const string DateWithTimeFormat = "g";

        private readonly ISluttkontrollRepository _sluttkontrollRepository;
        private readonly IDescriptionRepository _descriptionRepository;
        private readonly IMaterialsRepository _materialsRepository;
        private readonly IOrderRepository _orderRepository;

        public ChecklistItemManager(IChecklistRepository checklistRepository, ISluttkontrollRepository sluttkontrollRepository ,IDescriptionRepository descriptionRepository, IMaterialsRepository materialsRepository, IOrderRepository orderRepository)
        {
            _sluttkontrollRepository = sluttkontrollRepository;
            _materialsRepository = materialsRepository;
            _orderRepository = orderRepository;
            _descriptionRepository = descriptionRepository;
        }

        public CommonItemContentModel GetChecklistById(int checklistId, IChecklistRepository checklistRepository)
        {
            var items = new List<CommonItemContentItemModel>();
            var sluttReg = checklistRepository.FindById(checklistId);
            var model = new CommonItemContentModel(sluttReg);

            // Only template rows of the same FR_SluttkontrollType as the loaded checklist are
            // used. They are sorted by Pos because the group and parent tracking below depends on
            // template order.
            var sluttkontrolls =
                _sluttkontrollRepository
                    .Get(sluttkontroll => sluttkontroll.FR_SluttkontrollType == sluttReg.FR_SluttkontrollType)
                    .OrderBy(sluttkontroll => sluttkontroll.Pos).ToList();

            // The counts are fetched once per checklist, and the same object is given to every
            // item.
            var materailAndHoursInfo = GetMaterialAndHoursInfoForOrder(sluttReg.Ordrenummer);
            // Both values carry over between iterations. Items before the first label get a null
            // GroupName.
            string groupName = null;
            CommonItemContentItemModel lastDependencyItem = null;

            foreach (var sluttkontroll in sluttkontrolls)
            {
                var fr_Sluttkontroll = sluttkontroll.id;
                var type = sluttkontroll.Datatype;
                // Label rows produce no item. Their Tekst becomes the GroupName of the rows after
                // them, up to the next label. Example: rows Label "A", X, Y, Label "B", Z give X
                // and Y the group "A" and give Z the group "B".
                if (type == ChecklistItemType.Label)
                {
                    groupName = sluttkontroll.Tekst;
                    continue;
                }

                // State and measuring info are looked up in the loaded SluttReg by the template
                // row's id.
                var measuringInfo = sluttReg.GetInfo(fr_Sluttkontroll);

                var checklistItemModel = new CommonItemContentItemModel(sluttkontroll)
                {
                    GroupName = groupName,
                    Type = type,
                    AdditionalInfo = measuringInfo.AdditionalInfo,
                    MeasuringValue = measuringInfo.MeasuringValue,
                    State = sluttReg.GetState(fr_Sluttkontroll),
                    MaterialAndHoursInfo = materailAndHoursInfo,
                    ChecklistModel = model
                };

                // A positive DependencyID points at another template row. That row's state is read
                // from the same SluttReg, so zero or negative ids leave DependencyParentState
                // unset.
                if (sluttkontroll.DependencyID > 0)
                {
                    checklistItemModel.DependencyParentState = sluttReg.GetState(sluttkontroll.DependencyID);
                }

                // This is called only after every property above, including DependencyParentState,
                // has been set.
                checklistItemModel.ReloadDescription();

                // A subitem is attached to the nearest preceding non-subitem. A subitem that comes
                // before any such item gets a null Parent, and labels do not reset this link.
                if (!checklistItemModel.IsSubitem)
                {
                    lastDependencyItem = checklistItemModel;
                }
                else
                {
                    checklistItemModel.Parent = lastDependencyItem;
                }

                items.Add(checklistItemModel);
            }

            model.Items = items;
            return model;
        }

        /// <summary>
        /// The edited item, the dependent subitems and the dependent items that
        /// CommonItemContentItemModel's helpers select are all written through the same local
        /// UpdateItem. The final ReloadDescription runs after those dependents are saved.
        /// </summary>
        public void SaveCommonItemValue(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel checklistItemModel, IChecklistRepository checklistRepository)
        {
            void UpdateItem(CommonItemContentItemModel itemToSave)
            {
                // Each UpdateItem call does one FindById, one Update and one MarkOrderAsChanged,
                // using the item's ChecklistModel for both the checklist id and the order number.
                var sluttReg = checklistRepository.FindById(itemToSave.ChecklistModel.Id);

                sluttReg.SetState(itemToSave.Id, itemToSave.State);
                sluttReg.SetInfo(itemToSave.Id, new MeassuringInfo(itemToSave.AdditionalInfo, itemToSave.MeasuringValue));
                sluttReg.Endret = 1;
                checklistRepository.Update(sluttReg);

                _orderRepository.MarkOrderAsChanged(itemToSave.ChecklistModel.OrdreNumber);
            }

            UpdateItem(checklistItemModel);
            CommonItemContentItemModel.UpdateDependentSubitems(allItems, checklistItemModel, UpdateItem);
            CommonItemContentItemModel.UpdateDependentItems(allItems, checklistItemModel, UpdateItem);
            checklistItemModel.ReloadDescription();
        }

        /// <summary>
        /// DescriptionCount comes from the description repository. The other four counts come from
        /// a single GetMaterialsAndHoursInfo result, with the TidAnnet fields mapped to hours and
        /// the Materiell fields mapped to material.
        /// </summary>
        private ChecklistMaterialAndHoursInfo GetMaterialAndHoursInfoForOrder(int orderId)
        {
            var materials = _materialsRepository.GetMaterialsAndHoursInfo(orderId);

            return new ChecklistMaterialAndHoursInfo
            {
                DescriptionCount = _descriptionRepository.GetAvailableDescriptionsCount(orderId),
                HoursCount = materials.TidAnnetCount,
                HoursZeroCount = materials.TidAnnetCountZero,
                MaterialCount = materials.MateriellCount,
                MaterialZeroCount = materials.MateriellCountZero
            };
        }
    }
}
