/*
 * Feeds the base defect-info view model the installation, contract and service level of one quote
 * order. Initialization first runs the base setup. It then loads the quote by the context's quote
 * id, hides the defect description and shows the toolbar. Finally it runs the contract, service
 * level and label setup steps and invalidates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;

namespace NorbeVio.Content.DefectDescription.Quote
{
    public class QuoteDefectInfoViewModel : DefectInfoViewModelBase
    {
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        public QuoteDefectInfoViewModel(
            IQuoteOrderManager quoteOrderManager,
            IInstallationManager installationManager,
            IContractManager contractManager,
            ISettingsManager settingsManager
        ) : base(installationManager, contractManager, settingsManager)
        {
            _quoteOrderManager = quoteOrderManager;
        }

        public QuoteOrderModel Model { get; set; }

        /// <summary>
        /// Builds a new one-element list on each read. Model must already be loaded, because
        /// reading this while Model is null throws.
        /// </summary>
        public override List<int> InstallationList => new List<int>
                                                      {
                                                          Model.InstallationId
                                                      };

        public override int ContractId => Model.ContractId;
        public override int InstallationServiceLevelId => Model.InstallationServiceLevelId;

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Model has to be assigned before anything reads InstallationList, ContractId or
            // InstallationServiceLevelId, because each of them dereferences it.
            Model = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);

            DefectDescriptionIsVisible = false;
            ToolbarIsVisible = true;

            SetupContracts();
            SetupServiceLevels();
            SetupContractInfoLabel();
            Invalidate();
        }
    }
}
