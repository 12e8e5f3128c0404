/*
 * Implements IServiceTasksManager by forwarding both members, with arguments unchanged, to the
 * instance reached through the inherited _lazy field. The factory is only handed to the
 * ContainerObjectWrapper base, and the class keeps no state of its own.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class ServiceTasksManagerWrapper : ContainerObjectWrapper<IServiceTasksManager>, IServiceTasksManager
    {
        public CommonItemContentModel GetServiceTaskItemsForCommonScreen(int orderId, int installationId)
            => _lazy.Value.GetServiceTaskItemsForCommonScreen(orderId, installationId);

        public void SaveCommonItemValue(System.Collections.Generic.IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel model)
            => _lazy.Value.SaveCommonItemValue(allItems, model);

        public ServiceTasksManagerWrapper(Func<IServiceTasksManager> factory) : base(factory)
        {
        }
    }
}
