/*
 * Gives a low-severity reminder about unfinished appointments when the resource planner licence is
 * present. The action opens the task list filtered to this order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.MyTasks;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class NotFinishedAppointmentsRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public NotFinishedAppointmentsRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.Low;
            Text = SharedStrings.FinishOrder_Validation_NotFinishedAppointments;
        }

        protected override async Task ActionCommandHandler()
        {
            // Only OrderId is set on the navigation data.
            await Navigation.NavigateToAsync<MyTasksListViewModel, MyTasksListViewModel.NavigationData>(new MyTasksListViewModel.NavigationData{OrderId = Model.OrderId});
        }

        protected override bool ValidateImpl()
        {
            // The count must exceed 1. With the licence present, an UnfinishedAppointmentCount of
            // 1 leaves the rule inactive and 2 activates it.
            return Settings.RettigheterFlags.ResourcePlannerLicence && Model.UnfinishedAppointmentCount > 1;
        }
    }
}
