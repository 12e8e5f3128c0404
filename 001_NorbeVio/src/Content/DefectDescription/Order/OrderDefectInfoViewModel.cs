/*
 * Adapts the shared defect-description view model to a single order. Initialization runs the base
 * setup first, then loads the order for the context's order id into Model. The overridden
 * installation, contract and service-level properties all read from Model. It then hides the
 * defect description, shows the toolbar, runs the contract, service-level and label setup steps,
 * and invalidates.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;

using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.DefectDescription.Base;

namespace NorbeVio.Content.DefectDescription.Order
{
    public class OrderDefectInfoViewModel : DefectInfoViewModelBase
    {
        /// <summary>
        /// JsonIgnore keeps the manager out of any JSON serialization of this view model.
        /// </summary>
        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        public OrderDefectInfoViewModel(IContractManager contractManager, IInstallationManager installationManager, 
                                        IOrderManager orderManager, ISettingsManager settingsManager) 
                                        : base(installationManager, contractManager, settingsManager) 
        {
            _orderManager = orderManager;
        }

        public OrderModel Model { get; set; }

        public override List<int> InstallationList
        {
            get
            {
                // Wraps the order's single installation id in a one-element list, so while Model
                // is still null this throws NullReferenceException.
                return new List<int>() { Model.InstallationID };
            }
        }

        public override int ContractId
        {
            get
            {
                return Model.ContractId;
            }
        }

        public override int InstallationServiceLevelId
        {
            get
            {
                return Model.InstallationServiceLevelId;
            }
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Model is assigned before the setup calls below, because the overridden properties
            // read it.
            Model = _orderManager.GetOrderModel(Context.OrderId);

            DefectDescriptionIsVisible = false; 
            ToolbarIsVisible = true;

            SetupContracts();
            SetupServiceLevels();
            SetupContractInfoLabel();
            Invalidate();
        }
    }
}
