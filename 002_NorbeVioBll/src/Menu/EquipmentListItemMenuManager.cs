/*
 * Works out which entries of an equipment list item's menu are hidden, using settings, the "my
 * equipment" filter preference and installation manager queries about the item's model. When the
 * filter is on and the user is neither preferred technician, a fixed group of ten entries is
 * hidden. Otherwise, rules for contracts, licenses, editing rights, list mode and order type
 * decide each entry. Two final checks for the default order installation and for removal from an
 * order apply in both cases.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class EquipmentListItemMenuManager : AMenuManager
    {
        /// <summary>
        /// This field holds the same settings manager that is passed to the base class. The code
        /// reads current values here through GetSettings() and also through the inherited Settings.
        /// </summary>
        private readonly ISettingsManager _settingsManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly IInstallationManager _installationManager;

        public EquipmentListItemMenuManager(ISettingsManager settingsManager, ISharedPreferences sharedPreferences, IInstallationManager installationManager) : base(settingsManager)
        {
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;
            _installationManager = installationManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();
            var parameters = (EquipmentListItemMenuParameters) menuParams;



            // A technician id of 0 counts as unset and never matches. For example, with the filter
            // on, PreferredTechnician 5, PreferredTechnician2 0 and IdAns 5, the last clause is
            // false and the else branch runs.
            if (_sharedPreferences.EquipmentListFilterMyEquipment &&
                (parameters.Model.PreferredTechnician2 == 0 || parameters.Model.PreferredTechnician2 !=
                _settingsManager.GetSettings().IdAns) &&
                (parameters.Model.PreferredTechnician == 0 || parameters.Model.PreferredTechnician !=
                _settingsManager.GetSettings().IdAns))
            {
                hiddenItems.Add(MenuItemModelId.EquipmentListNewRepairOrder);
                hiddenItems.Add(MenuItemModelId.EquipmentListNewInstallationOrder);
                hiddenItems.Add(MenuItemModelId.EquipmentListNewRepairQuote);
                hiddenItems.Add(MenuItemModelId.EquipmentListNewInstallationQuote);
                hiddenItems.Add(MenuItemModelId.EquipmentListMap);
                hiddenItems.Add(MenuItemModelId.EquipmentListNewEquipment);
                hiddenItems.Add(MenuItemModelId.EquipmentListNewSite);
                hiddenItems.Add(MenuItemModelId.DeleteInstallation);
                hiddenItems.Add(MenuItemModelId.EquipmentHistory);
                hiddenItems.Add(MenuItemModelId.InstallationDetails);
            }
            else
            {
                // Orders may be created when the contract-only setting is off or the installation
                // has a contract. When it is false, short-circuiting skips every installation
                // manager query below.
                var canCreateOrders = _settingsManager.GetSettings().CreateOrdersOnSiteEquipmentOnContractOnly == false ||
                                      _installationManager.InstallationHasContract(parameters.Model.Id);

                // disable creation of service orders and quotes
                if (canCreateOrders == false ||
                    _installationManager.CanCreateRepairOrderForInstallation(parameters.Model.Id) == false)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewRepairOrder);
                }

                if (canCreateOrders == false ||
                    _installationManager.CanCreateRepairQuoteForInstallation(null, parameters.Model) == false)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewRepairQuote);
                }

                if (canCreateOrders == false ||
                    _installationManager.CanCreateInstallationQuoteForInstallation(parameters.Model.Id) == false)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewInstallationQuote);
                }

                if (canCreateOrders == false ||
                    _installationManager.CanCreateInstallationOrderForInstallation(parameters.Model.Id) == false)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewInstallationOrder);
                }

                // Delete needs the Pro license, permission to edit equipment, a model Id of 0 or
                // less, the Default list mode and the installation manager's approval. Any
                // positive Id hides it.
                if (!_settingsManager.GetSettings().LisensInfo.HasFlag(LicenseInfo.Pro) ||
                    _settingsManager.GetSettings().EditEquipmentRules_AllowEditEquipment == false ||
                    parameters.Model.Id > 0 || parameters.InstallationListMode != InstallationListMode.Default ||
                    _installationManager.InstallationIsDeletable(parameters.Model.Id) == false
                )
                {
                    hiddenItems.Add(MenuItemModelId.DeleteInstallation);
                }

                // Details are offered only in tree view or in the service tasks list mode.
                if (parameters.IsTreeViewMode == false && parameters.InstallationListMode != InstallationListMode.ServiceTasksInstallations)
                {
                    hiddenItems.Add(MenuItemModelId.InstallationDetails);
                }

                // New site is hidden under location-type items and for QueryHost orders. The next
                // check can add the same id again, since a list keeps repeats.
                if (parameters.Model.EquipmentType == InstallationType.Location ||
                    parameters.OrderModel != null && OrderType.QueryHost.Equals(parameters.OrderModel.Type))
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewSite);
                }

                // The bitwise test on LicenseInfo.Pro has the same meaning as HasFlag above.
                // Without Pro, or without permission to add equipment, both new site and new
                // equipment are hidden.
                if ((_settingsManager.GetSettings().LisensInfo & LicenseInfo.Pro) == 0
                    || _settingsManager.GetSettings().EditEquipmentRules_AllowAddEquipment == false
                    || parameters.OrderModel != null && OrderType.QueryHost.Equals(parameters.OrderModel.Type))
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewSite);
                    hiddenItems.Add(MenuItemModelId.EquipmentListNewEquipment);
                }
            }


            // This runs for both branches. Setting the default is offered only in the order
            // installations list and only for an installation that is not already the default.
            if (parameters.Model.IsDefaultOrderInstallation || parameters.InstallationListMode != InstallationListMode.OrderInstallations)
            {
                hiddenItems.Add(MenuItemModelId.EquipmentListSetDefaultInstallation);
            }

            // Removal from an order needs a non-QueryHost order, at least two items and the
            // Flag256 bit in the auto-sync settings. With ItemsCount 1 it is hidden, so an order
            // keeps its last installation.
            if (parameters.OrderModel == null ||
                OrderType.QueryHost.Equals(parameters.OrderModel.Type) ||
                parameters.ItemsCount < 2
                || (Settings.AutoSyncInnstillinger & AutoSyncInnstillinger.Flag256) == 0)
            {
                hiddenItems.Add(MenuItemModelId.EquipmentListDeleteOrderInstallation);
            }

            return hiddenItems.ToArray();
        }
    }
}
