/*
 * Mutable options for the common item content menu. The parameterless constructor fixes the menu
 * id, and callers set the checklist, the linked installation and the mode flags afterwards.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class ChecklistContentMenuParameters : MenuParameters
    {
        public bool IsTimerChecklist { get; set; }
        public InstallationModel LinkedInstallationModel { get; set; }
        public CommonItemContentModel Checklist { get; set; }
        public bool IsHistoryMode { get; set; }
        public bool IsServiceTasks { get; set; }

        public ChecklistContentMenuParameters() : base(MenuId.CommonItemContentMenu)
        {
        }
    }
}
