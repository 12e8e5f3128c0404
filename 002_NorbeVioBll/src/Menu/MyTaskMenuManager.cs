/*
 * Chooses hidden entries for the task list's own menu from two independent flags. Order mode drops
 * the map and filter settings entries, and any mode other than schedule drops the day, week, month
 * and timeline views and the scheduler options. With both conditions met the array holds seven
 * ids; with neither it is empty.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class MyTaskMenuManager : AMenuManager
    {
        public MyTaskMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (MyTasksListMenuParameters)menuParams;
            var hiddenItems = new List<MenuItemModelId>();
            if (parameters.IsOrderMode)
            {
                hiddenItems.Add(MenuItemModelId.MyTasksListItemContextMap);
                hiddenItems.Add(MenuItemModelId.MyTasksListFilterSettings);
            }

            if (!parameters.IsScheduleMode)
            {
                hiddenItems.Add(MenuItemModelId.MyTaskListDayView);
                hiddenItems.Add(MenuItemModelId.MyTaskListMonthView);
                hiddenItems.Add(MenuItemModelId.MyTaskListWeekView);
                hiddenItems.Add(MenuItemModelId.MyTaskListTimelineView);
                hiddenItems.Add(MenuItemModelId.MyTaskListSchedulerOptions);
            }

            return hiddenItems.ToArray();
        }
    }
}
