/*
 * View model for the order wizard's general step, wrapping a child GeneralUserControlViewModel and
 * copying the child's validity into the step's IsValid. On initialization it picks quote or order
 * mode, fills unset category ids on the order, resolves a default installation, and then
 * initializes the child with the order, contract and installation. SaveDataToContext writes the
 * child's values back into the wizard's order, and invoice details results are passed on to the
 * child.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Invoice;
using NorbeVio.Content.OrderDetails;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    public class OrderWizardGeneralStepViewModel : WizardStepViewModel<OrderWizardController>, IAcceptsResult<InvoiceDetailsViewModel>
    {
        private readonly IContractManager _contractManager;
        private readonly IInstallationManager _installationManager;
        private readonly ISharedPreferences _preferences;

        public GeneralUserControlViewModel OrderGeneralUc { get; }

        public OrderWizardGeneralStepViewModel(GeneralUserControlViewModel childViewModel,
            IContractManager contractManager, IInstallationManager installationManager, ISharedPreferences preferences)
        {
            _contractManager = contractManager;
            _installationManager = installationManager;
            _preferences = preferences;

            OrderGeneralUc = childViewModel;
            // Re-reads the child's IsValid on each change, so the step's validity follows the
            // child's.
            OrderGeneralUc.SubscribeValidityChange(() => IsValid = OrderGeneralUc.IsValid);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Any wizard mode other than Order is treated as quote mode.
            OrderGeneralUc.OrderGeneralMode = Context.WizardContext.Mode == OrderWizardMode.Order ? GeneralModeType.OrderWizardMode : GeneralModeType.QuoteWizardMode;

            // Runs before the child is initialized, so the child receives an order whose
            // categories are already filled.
            InitCategories();

            var defaultInstId = Context.GetDefaultInstallation(Context.WizardContext.SelectedEquipments);
            // A default id of 0 means there is none, and a null installation is passed to the
            // child.
            InstallationModel installation = defaultInstId != 0 ? _installationManager.GetInstallationById(defaultInstId) : null;

            await InitializeChildAsync(OrderGeneralUc,
                new GeneralUserControlViewModel.NavigationData(Context.WizardContext.Order)
                {
                    Contract = Context.WizardContext.SelectedContract,
                    Installation = installation
                });
        }

        private void InitCategories()
        {
            var order = Context.WizardContext.Order;
            ContractModel contract = null;
            // A ContractId of 0 means there is no contract, so the contract defaults are skipped
            // below.
            if (order.ContractId != 0)
            {
                contract = _contractManager.GetContract(order.ContractId);
            }

            // Each list holds candidates in priority order: the order's own value, then the
            // contract default (only for T1Service orders that have a contract), then the
            // last-used preference.
            var oCat = new[] { order.OrderCategory }.ToList();
            var exCat1 = new[] { order.Extra1Category }.ToList();
            var exCat2 = new[] { order.Extra2Category }.ToList();
            if (order.Type == OrderType.T1Service && contract != null)
            {
                oCat.Add(contract.DefaultCategoryId);
                exCat1.Add(contract.Extra1CategoryId);
                exCat2.Add(contract.Extra2CategoryId);
            }
            oCat.Add(_preferences.LastUsedCategoryId);
            exCat1.Add(_preferences.LastUsedExtra1CategoryId);
            exCat2.Add(_preferences.LastUsedextra2CategoryId);

            // Takes the first nonzero candidate, and 0 if all are zero; for example, order 0,
            // contract 5 and preference 7 give 5.
            order.OrderCategory = oCat.FirstOrDefault(v => v != 0);
            order.Extra1Category = exCat1.FirstOrDefault(v => v != 0);
            order.Extra2Category = exCat2.FirstOrDefault(v => v != 0);
        }

        public override void SaveDataToContext()
        {
            OrderGeneralUc.SaveToOrder(Context.WizardContext.Order);
        }

        public Task ReactivateAsync(InvoiceDetailsViewModel result)
        {
            // Passes the result to the child without awaiting it, then returns an already
            // completed task.
            OrderGeneralUc.ReactivateAsync(result);

            return Task.FromResult(false);
        }
    }
}
