/*
 * Works out which checklist-content menu entries to hide from the checklist parameters and, for
 * repair quotes, from the installation manager. The ids go into a set, so an id added twice is
 * still returned once.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class ChecklistContentMenuManager : AMenuManager
    {
        private readonly IInstallationManager _installationManager;

        public ChecklistContentMenuManager(ISettingsManager settings,
            IInstallationManager installationManager) : base(settings)
        {
            _installationManager = installationManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new HashSet<MenuItemModelId>();
            var p = (ChecklistContentMenuParameters)menuParams;

            var isTimerChecklist = p.IsTimerChecklist;
            // With a linked installation the two history entries are exclusive: in history mode
            // the history entry is hidden and refresh stays, otherwise refresh is hidden. Timer
            // and non-timer checklists behave alike here.
            if (isTimerChecklist && p.LinkedInstallationModel != null)
            {
                hidedItems.Add(p.IsHistoryMode ? MenuItemModelId.CommonItemContentEquipmentHistory : MenuItemModelId.CommonItemContentRefreshEquipmentHistory);
            }
            else
            {
                // Without an installation neither history entry applies, so both are hidden.
                if (p.LinkedInstallationModel == null)
                {
                    hidedItems.Add(MenuItemModelId.CommonItemContentEquipmentHistory);
                    hidedItems.Add(MenuItemModelId.CommonItemContentRefreshEquipmentHistory);
                }
                else
                {
                    hidedItems.Add(p.IsHistoryMode ? MenuItemModelId.CommonItemContentEquipmentHistory : MenuItemModelId.CommonItemContentRefreshEquipmentHistory);
                }
            }

            // Timer checklists always lose the repair-quote entry. The || short-circuits, so the
            // installation manager is asked only for other checklists, and then possibly with a
            // null installation.
            if (isTimerChecklist ||
                !_installationManager.CanCreateRepairQuoteForInstallation(p.LinkedInstallationModel, null))
            {
                hidedItems.Add(MenuItemModelId.CommonItemContentAddRepairQuote);
            }

            if (!p.IsServiceTasks)
            {
                hidedItems.Add(MenuItemModelId.CommonItemContentShowReport);
            }

            if (p.LinkedInstallationModel == null)
            {
                hidedItems.Add(MenuItemModelId.CommonItemShowEquipmentComments);
            }

            return hidedItems.ToArray();
        }
    }
}
