/*
 * Implements IChecklistItemManager by forwarding both methods, unchanged, to the manager reached
 * through the ContainerObjectWrapper base's `_lazy.Value`, which is built from the factory given
 * to the constructor. The wrapper holds no checklist repository. Callers supply one on each call,
 * and it is passed along as is.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class ChecklistItemManagerWrapper : ContainerObjectWrapper<IChecklistItemManager>, IChecklistItemManager
    {
        public ChecklistItemManagerWrapper(Func<IChecklistItemManager> factory) : base(factory)
        {

        }

        public void SaveCommonItemValue(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel checklistItemModel, IChecklistRepository checklistRepository)
        {
            _lazy.Value.SaveCommonItemValue(allItems, checklistItemModel, checklistRepository);
        }

        public CommonItemContentModel GetChecklistById(int checklistId, IChecklistRepository checklistRepository)
        {
            return _lazy.Value.GetChecklistById(checklistId, checklistRepository);
        }
    }
}
