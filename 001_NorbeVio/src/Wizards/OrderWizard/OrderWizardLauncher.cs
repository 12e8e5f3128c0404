/*
 * Starts the order wizard by building a new OrderWizardController for each call from the injected
 * managers and the calling view model. The parameters object carries optional preset values and a
 * base order id that turns a run into a copy. The launcher keeps no state of its own between runs,
 * so repeated launches share only the injected managers.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using System.Threading.Tasks;
using NorbeVio.Resource;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Navigation;

namespace NorbeVio.Wizards.OrderWizard
{
    public class OrderWizardLauncher : IOrderWizardLauncher
    {
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;
        private readonly INavigationService _navigationService;
        private readonly ISettingsManager _settingsManager;
        private readonly ICustomerManager _customerManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IInstallationManager _installationManager;
        private readonly ISharedPreferences _preferences;
        private readonly IQuoteOrderManager _quoteOrderManager;

        public OrderWizardLauncher(INavigationService navigationService, IOrderManager orderManager, IChecklistManager checklistManager, ISettingsManager settingsManager, ICustomerManager customerManager, ICategoryManager categoryManager, IInstallationManager installationManager, ISharedPreferences preferences, IQuoteOrderManager quoteOrderManager)
        {
            _navigationService = navigationService;
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _settingsManager = settingsManager;
            _customerManager = customerManager;
            _categoryManager = categoryManager;
            _installationManager = installationManager;
            _preferences = preferences;
            _quoteOrderManager = quoteOrderManager;
        }

        public Task RunWizardNewOrderFlow(OrderWizardLauncherParameters parameters, ContentViewModel wizardOwner)
        {
            // The controller takes the category manager before the customer manager, which is the
            // reverse of this constructor's order. Keep the two orders in step when either
            // signature changes.
            var controller = new OrderWizardController(_navigationService, _orderManager, _checklistManager, _settingsManager,
                _categoryManager, _customerManager, _installationManager, _preferences, _quoteOrderManager, wizardOwner);
            // The controller's task is returned without awaiting it, so callers await the whole
            // wizard run. The controller is not kept after the call returns.
            return controller.RunWizardNewOrderFlow(parameters);
        }

        public Task RunWizardNewQuoteFlow(OrderWizardLauncherParameters orderWizardLauncherParameters, ContentViewModel wizardOwner)
        {
            var controller = new OrderWizardController(_navigationService, _orderManager, _checklistManager, _settingsManager,
                _categoryManager, _customerManager, _installationManager, _preferences, _quoteOrderManager, wizardOwner);
            // The quote flow builds the same kind of controller as the order flow and differs only
            // in the entry method it calls.
            return controller.RunWizardNewQuoteFlow(orderWizardLauncherParameters);
        }
    }

    public class OrderWizardLauncherParameters
    {
        public string BackofficeId { get; set; }
        /// <summary>
        /// The preset ids are nullable, and null means no preset value is supplied.
        /// </summary>
        public int? PredefinedCustomerId { get; set; }
        public int? PredefinedAddressId { get; set; }
        public int? PredefinedInstallationId { get; set; }
        public int BaseOrderId { get; set; }
        /// <summary>
        /// Copy mode is derived rather than set. A default BaseOrderId of 0 gives false, and any
        /// other value, such as 57, gives true.
        /// </summary>
        public bool IsCopyMode { get { return BaseOrderId != 0; } }
        public OrderType? PredefinedOrderType { get; set; }
    }
}
