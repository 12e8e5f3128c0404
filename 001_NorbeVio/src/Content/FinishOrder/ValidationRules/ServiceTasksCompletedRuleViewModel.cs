/*
 * Flags unfinished service tasks for the main participant. The action chooses its destination from
 * the order's equipment count. With more than one piece of equipment it opens the installation
 * list for service tasks; otherwise it opens the service tasks of the order's installation. Both
 * extra managers are consulted only when the action runs.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.InstallationList;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class ServiceTasksCompletedRuleViewModel : OrderBaseValidationRuleViewModel
    {
        private readonly IInstallationManager _installationManager;
        private readonly IOrderManager _orderManager;

        public ServiceTasksCompletedRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IInstallationManager installationManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider, IOrderManager orderManager) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Text = SharedStrings.FinishOrder_Validation_ServiceTasksNotCompleted;
            Severity = ValidationRuleSeverity.High;
            _installationManager = installationManager;
            _orderManager = orderManager;
        }

        protected override async Task ActionCommandHandler()
        {
            // The threshold is more than one, so both 0 and 1 go to the single-installation
            // branch.
            if (_installationManager.GetEquipmentCountForOrder(Model.OrderId) > 1)
            {
                await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(
                    InstallationListViewModel.NavigationData.ServiceTasksInstallations(Model.OrderId));
            }
            else
            {
                // Loads the order through the order manager to read InstallationID instead of
                // using the base Order property.
                var order = _orderManager.GetOrderModel(Model.OrderId);
                // The navigation is typed with the base NavigationData, while a derived
                // NavigationDataServiceTasks object carries the order and installation ids.
                await Navigation.NavigateToAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>(new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks
                {
                    OrderId = Model.OrderId,
                    InstallationId = order.InstallationID
                });
            }
        }

        protected override bool ValidateImpl()
        {
            // Active only for the main participant with a positive ServiceTasksUnfinished count.
            return Model.IsMainParticipant && Model.ServiceTasksUnfinished > 0;
        }
    }
}
