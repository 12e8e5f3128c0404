/*
 * Works out which entries of a task list item's context menu to hide. Holiday and
 * external-calendar entries take the first branch, entries with OrderId 0 take the second, and
 * every other entry is checked against its order model, the order's lock state, its task lists, a
 * calendar right in the settings and timer availability. The Schedule-tab rule is applied after
 * whichever branch ran, and a new array is built on each call.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class MyTaskListItemMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly IMyTaskManager _myTaskManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ITimerManager _timerManager;

        public MyTaskListItemMenuManager(
           ISettingsManager settingsManager,
           IOrderManager orderManager,
           IMyTaskManager myTaskManager,
           ITimerManager timerManager) : base(settingsManager)
        {
            _orderManager = orderManager;
            _myTaskManager = myTaskManager;
            _settingsManager = settingsManager;
            _timerManager = timerManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // The cast throws InvalidCastException for any other MenuParameters type, so this
            // manager only works for menus built with MyTasksListItemMenuParameters.
            var parameters = (MyTasksListItemMenuParameters)menuParams;

            var hiddenItems = new List<MenuItemModelId>();
            if (parameters.IsHoliday || parameters.IsFromExternalCalendar)
            {
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextGoToOrder);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextHoursAndCostAdd);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextTimers);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextDelete);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextEdit);
                // Only a holiday also loses Map; an external calendar entry keeps Map and View.
                if (parameters.IsHoliday)
                {
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextMap);
                }
            }
            else if (parameters.OrderId == 0)
            {
                // A task with no order keeps Edit and Delete but loses View and every order-bound
                // action.
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextHoursAndCostAdd);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextTimers);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextMap);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextGoToOrder);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextView);
            }
            else
            {
                var order = _orderManager.GetOrderModel(parameters.OrderId);
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextView);

                // A null order is tolerated here, in the delete condition and in the timer check.
                if (parameters.IsOrderMode || order == null)
                {
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextGoToOrder);
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextMap);
                }

                // The lock state affects only the hours-and-costs entry.
                if (_orderManager.IsOrderLocked(parameters.OrderId))
                {
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextHoursAndCostAdd);
                }

                // Delete survives only in order mode, with a non-null order that has
                // ShowInCalendar set, the KalenderAllowOnlyViewWhenAssigned right set, and a task
                // list count other than 1. For example, two task lists for the order keep Delete,
                // while a single one hides it.
                if (!parameters.IsOrderMode ||
                    (parameters.IsOrderMode &&
                    (_myTaskManager.GetTaskListsByOrderId(parameters.OrderId).Count == 1 ||
                    !_settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.KalenderAllowOnlyViewWhenAssigned) ||
                    order == null || !order.ShowInCalendar)))
                {
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextDelete);
                }

                // Timers needs both a loaded order and the timer manager's approval for that
                // order.
                if (order == null || !_timerManager.IsTimerMenuAvailableInList(order))
                {
                    hiddenItems.Add(MenuItemModelId.MyTasksListItemContextTimers);
                }
            }

            // This runs after every branch, so on the Schedule tab ViewInCalendar is hidden even
            // for holidays and external entries.
            if (parameters.SelectedTab == MyTaskTabsEnum.Schedule)
            {
                hiddenItems.Add(MenuItemModelId.MyTasksListItemViewInCalendar);
            }

            return hiddenItems.ToArray();
        }
    }
}
