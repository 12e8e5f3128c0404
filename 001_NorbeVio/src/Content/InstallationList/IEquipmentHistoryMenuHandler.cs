/*
 * Handles equipment history menu actions. One overload runs a menu item for a primary id and an
 * optional secondary id that defaults to 0. Another runs a caller's function on an
 * IEquipmentHistoryManager, and ShowPopupMenu opens an installation's menu.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models.EquipmentHistory;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Content.InstallationList
{
    public interface IEquipmentHistoryMenuHandler
    {
        Task<bool> Handle(MenuItemModelId menuItemId, int primaryId, int secondaryId = 0);

        Task<HistoryListItemsHolder<T>> Handle<T>(Func<IEquipmentHistoryManager, Task<HistoryListItemsHolder<T>>> callFunction) where T : class;

        Task ShowPopupMenu(int installationId);
    }
}
