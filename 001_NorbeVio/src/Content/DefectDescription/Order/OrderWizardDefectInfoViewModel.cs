/*
 * Drives the defect-info step of an order wizard, taking installations and any stored contract and
 * service level from the navigation context. Initialization copies the order's description, then
 * sets up contracts, then service levels, then announces the visibility flags; this order lets the
 * stored level survive the contract selection. SaveToOrder copies the choices back into an order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Controls.Form;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Content.DefectDescription.Order
{
    public class OrderWizardDefectInfoViewModel : DefectInfoViewModelBase
    {
        public override List<int> InstallationList
        {
            get
            {
                // An explicit installation list takes precedence; otherwise the order's single
                // installation is used when its id is non-zero, and null is returned when neither
                // exists.
                if (Context?.OrderInstallations != null)
                    return Context?.OrderInstallations;

                if (Context?.Order != null && Context.Order.InstallationID != 0)
                    return new List<int> { Context.Order.InstallationID };

                return null;
            }
        }
        public override int ContractId => Context?.Order.ContractId ?? 0;
        public override int InstallationServiceLevelId => Context?.Order.InstallationServiceLevelId ?? 0;
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public OrderWizardDefectInfoViewModel(IInstallationManager installationManager, IContractManager contractManager, ISettingsManager settingsManager)
            : base(installationManager, contractManager, settingsManager)
        {
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            CustomerDefectDescription = Context.Order.CustomerDefectDescription;

            // These visibility flags do not notify on their own, so Invalidate runs last to
            // announce them.
            DefectDescriptionIsVisible = true;
            ToolbarIsVisible = false;
            SetupContracts();
            SetupServiceLevels();
            Invalidate();
        }

        /// <summary>
        /// An empty selection is saved as 0 for both the contract and the service level.
        /// </summary>
        public void SaveToOrder(OrderModel order)
        {
            order.CustomerDefectDescription = CustomerDefectDescription;
            order.ContractId = SelectedContract?.Id ?? 0;
            order.InstallationServiceLevelId = SelectedServiceLevel?.Id ?? 0;
        }
    }
}
