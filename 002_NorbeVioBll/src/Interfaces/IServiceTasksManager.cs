/*
 * Reads service task items for an order and installation into a common-screen model, and saves one
 * edited item value.
 */
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IServiceTasksManager
    {
        CommonItemContentModel GetServiceTaskItemsForCommonScreen(int orderId, int installationId);
        void SaveCommonItemValue(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel model);
    }
}
