/*
 * Checklist item contract in which the caller passes an IChecklistRepository into each call
 * instead of the manager holding one. Saving a single item value also receives the whole item
 * collection as read-only.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Interfaces
{
    public interface IChecklistItemManager
    {
        void SaveCommonItemValue(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel checklistItemModel, IChecklistRepository checklistRepository);
        CommonItemContentModel GetChecklistById(int checklistId, IChecklistRepository checklistRepository);
    }
}
